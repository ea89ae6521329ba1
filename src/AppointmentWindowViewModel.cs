/*
 * Backs the appointment edit window. The constructor copies the appointment into editable
 * properties, and Save validates them before handing them to the base ApplyChanges;
 * ApplyProperties writes them onto a target appointment. The recurrence field holds the working
 * recurrence, while the RecurrenceInfo property is a scratch copy for the recurrence window that
 * ApplyRecurrenceCommand commits into that field. IsModified compares each edited value with the
 * appointment, comparing recurrences by their XML, and drives both Save and the close prompt.
 */
using System;
using System.ComponentModel;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Common;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Xpf.Scheduling {
	public class AppointmentWindowViewModel : AppointmentEditViewModelBase {
		RecurrenceInfo recurrence;
		internal AppointmentWindowViewModel(AppointmentItem appointment, SchedulerControl scheduler)
			: base(appointment, scheduler) {
			Subject = appointment.Subject;
			Location = appointment.Location;
			Description = appointment.Description;
			Start = appointment.Start;
			End = appointment.End;
			AllDay = appointment.AllDay;
			LabelId = appointment.LabelId;
			StatusId = appointment.StatusId;
			ResourceId = appointment.ResourceId;
			TimeZoneId = appointment.TimeZoneId;
			// The recurrence is cloned through XML, so edits in the window do not touch the
			// appointment's own RecurrenceInfo.
			recurrence = RecurrenceInfo.FromXml(ToXml(appointment.RecurrenceInfo));
			// A new appointment is always editable; for an existing one, the scheduler decides.
			IsReadOnly = !IsNewAppointment && !scheduler.AppointmentOperationHelper.CanEditAppointment(appointment);
			SaveCommand = new DelegateCommand(() => Save(), () => !IsReadOnly);
			SaveAndCloseCommand = new DelegateCommand(SaveAndClose, () => !IsReadOnly);
			DeleteCommand = new DelegateCommand(Delete, () => IsNewAppointment || scheduler.AppointmentOperationHelper.CanDeleteAppointment(appointment));
			// These commands check their conditions on demand. Recurrence needs an editable base
			// appointment and scheduler support for recurrence, and Remove needs a working
			// recurrence.
			RecurrenceCommand = new DelegateCommand(ShowRecurrenceWindow, () => !IsReadOnly && appointment.IsBase && scheduler.AppointmentOperationHelper.IsRecurrenceSupported);
			ApplyRecurrenceCommand = new DelegateCommand(() => SetRecurrence(RecurrenceInfo));
			RemoveRecurrenceCommand = new DelegateCommand(() => SetRecurrence(null), () => recurrence != null);
		}
		public string Subject { get { return GetProperty(() => Subject); } set { SetProperty(() => Subject, value); } }
		public string Location { get { return GetProperty(() => Location); } set { SetProperty(() => Location, value); } }
		public string Description { get { return GetProperty(() => Description); } set { SetProperty(() => Description, value); } }
		public DateTime Start { get { return GetProperty(() => Start); } set { SetProperty(() => Start, value); } }
		public DateTime End { get { return GetProperty(() => End); } set { SetProperty(() => End, value); } }
		public bool AllDay { get { return GetProperty(() => AllDay); } set { SetProperty(() => AllDay, value); } }
		public object LabelId { get { return GetProperty(() => LabelId); } set { SetProperty(() => LabelId, value); } }
		public object StatusId { get { return GetProperty(() => StatusId); } set { SetProperty(() => StatusId, value); } }
		public object ResourceId { get { return GetProperty(() => ResourceId); } set { SetProperty(() => ResourceId, value); } }
		public string TimeZoneId { get { return GetProperty(() => TimeZoneId); } set { SetProperty(() => TimeZoneId, value); } }
		public RecurrenceInfo RecurrenceInfo { get { return GetProperty(() => RecurrenceInfo); } private set { SetProperty(() => RecurrenceInfo, value); } }
		public AppointmentLabelItemCollection LabelItems { get { return Scheduler.LabelItems; } }
		public AppointmentStatusItemCollection StatusItems { get { return Scheduler.StatusItems; } }
		public ResourceItemCollection ResourceItems { get { return Scheduler.ResourceItems; } }
		public bool IsReadOnly { get; private set; }
		public bool ForceCloseWindow { get; set; }
		public DelegateCommand SaveCommand { get; private set; }
		public DelegateCommand SaveAndCloseCommand { get; private set; }
		public DelegateCommand DeleteCommand { get; private set; }
		public DelegateCommand RecurrenceCommand { get; private set; }
		public DelegateCommand ApplyRecurrenceCommand { get; private set; }
		public DelegateCommand RemoveRecurrenceCommand { get; private set; }
		internal Action CloseWindow { get; set; }
		internal Action CloseRecurrenceWindow { get; set; }
		/// <summary>
		/// Any difference counts as a modification. LabelId, StatusId and ResourceId are objects,
		/// so they are compared with Equals, and recurrences are compared by their XML.
		/// </summary>
		bool IsModified {
			get {
				return Subject != Appointment.Subject || Location != Appointment.Location || Description != Appointment.Description
					|| Start != Appointment.Start || End != Appointment.End || AllDay != Appointment.AllDay
					|| !Equals(LabelId, Appointment.LabelId) || !Equals(StatusId, Appointment.StatusId) || !Equals(ResourceId, Appointment.ResourceId)
					|| TimeZoneId != Appointment.TimeZoneId || ToXml(recurrence) != ToXml(Appointment.RecurrenceInfo);
			}
		}
		/// <summary>
		/// Returns true without applying anything when the window is read-only or an existing
		/// appointment is unchanged. The checks run in order: end before start, then the
		/// scheduler's limit interval, then conflicts. The first failure is shown in a message box
		/// and returns false, so callers keep the window open.
		/// </summary>
		bool Save() {
			if(IsReadOnly || (!IsNewAppointment && !IsModified))
				return true;
			SchedulerStringId? error = null;
			if(End < Start)
				error = SchedulerStringId.Msg_InvalidEndDate;
			else if(!Scheduler.CheckValidSelectedInterval(new DateTimeRange(Start, End)))
				error = SchedulerStringId.Msg_DateOutsideLimitInterval;
			else if(!IsConflictResolved(false))
				error = SchedulerStringId.Msg_Conflict;
			if(error != null) {
				Scheduler.MessageBoxService.Show(SchedulerLocalizer.GetString(error.Value), Subject ?? string.Empty, MessageButton.OK, MessageIcon.Warning, MessageResult.OK);
				return false;
			}
			ApplyChanges(false);
			return true;
		}
		/// <summary>
		/// Closes only after a successful save, and sets ForceCloseWindow first so that
		/// OnWindowClosing does not prompt again.
		/// </summary>
		void SaveAndClose() {
			if(!Save())
				return;
			ForceCloseWindow = true;
			CloseWindow();
		}
		/// <summary>
		/// An occurrence is resolved through the occurrence window, and a null result cancels the
		/// deletion. A new appointment is simply closed without removing anything.
		/// </summary>
		void Delete() {
			if(!IsNewAppointment) {
				AppointmentItem target = Appointment.IsOccurrence ? Scheduler.WindowsBehavior.ShowOccurrenceWindow(Appointment, true) : Appointment;
				if(target == null)
					return;
				Scheduler.RemoveAppointment(target);
			}
			ForceCloseWindow = true;
			CloseWindow();
		}
		// The window edits a copy, so its Cancel leaves the recurrence that Save applies unchanged.
		void ShowRecurrenceWindow() {
			// Without a working recurrence, the default is weekly on the start's weekday, and it
			// also records the start's day and month.
			RecurrenceInfo = RecurrenceInfo.FromXml(ToXml(recurrence))
				?? new RecurrenceInfo() { Start = Start, End = End, Type = RecurrenceType.Weekly, WeekDays = Start.DayOfWeek.ToWeekDays(), DayNumber = Start.Day, Month = Start.Month };
			Scheduler.WindowsBehavior.ShowRecurrenceWindow(this);
		}
		/// <summary>
		/// Commits the working recurrence, or removes it when the value is null. The change reaches
		/// the appointment only when Save runs.
		/// </summary>
		void SetRecurrence(RecurrenceInfo value) {
			recurrence = value;
			CloseRecurrenceWindow();
		}
		static string ToXml(RecurrenceInfo info) {
			return info == null ? null : info.ToXml();
		}
		/// <summary>
		/// Prompts only for unsaved edits in an editable window. Cancel, or Yes followed by a
		/// failed save, keeps the window open; No closes it without saving.
		/// </summary>
		internal void OnWindowClosing(CancelEventArgs e) {
			if(ForceCloseWindow || IsReadOnly || !IsModified)
				return;
			MessageResult result = Scheduler.MessageBoxService.Show(SchedulerLocalizer.GetString(SchedulerStringId.Msg_SaveBeforeClose), Subject ?? string.Empty, MessageButton.YesNoCancel, MessageIcon.Question, MessageResult.Yes);
			if(result == MessageResult.Cancel || (result == MessageResult.Yes && !Save()))
				e.Cancel = true;
		}
		protected override void ApplyProperties(AppointmentItem target) {
			// Occurrences keep their series; a series starts where its pattern starts.
			if(target.IsBase) {
				// Aligning the recurrence start first makes the series begin at the saved Start.
				// The recurrence is then cloned again, so the window's copy stays separate from
				// the appointment.
				if(recurrence != null)
					recurrence.Start = Start;
				target.Type = recurrence != null ? AppointmentType.Pattern : AppointmentType.Normal;
				target.RecurrenceInfo = RecurrenceInfo.FromXml(ToXml(recurrence));
			}
			target.Subject = Subject;
			target.Location = Location;
			target.Description = Description;
			// Start must come before End because the Start setter moves End to keep the old
			// duration; setting End afterwards gives the final end.
			target.Start = Start;
			target.End = End;
			target.AllDay = AllDay;
			target.LabelId = LabelId;
			target.StatusId = StatusId;
			target.ResourceId = ResourceId;
			target.TimeZoneId = TimeZoneId;
		}
	}
}
