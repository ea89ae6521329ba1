/*
 * Presents the scheduler's triggered reminders in a window and turns window actions into dismiss,
 * snooze and open-appointment calls. The view model reads the scheduler's own TriggeredReminders
 * collection instead of copying it. Changing the selection updates the description, the open-item
 * availability and the snooze choices. Changes to the collection update the title and countdowns,
 * and close the window once it is empty. Two DispatcherTimers keep the snooze choices and the
 * time-to-start text current. Closing stops both timers and detaches both event handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Threading;

using DevExpress.XtraScheduler.Native;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Utils;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Scheduling.Common;

namespace DevExpress.Xpf.Scheduling.VisualData {
	public class RemindersWindowViewModel : ViewModelBase {
		readonly SchedulerControl scheduler;

		public RemindersWindowViewModel(SchedulerControl scheduler) {
			Guard.ArgumentNotNull(scheduler, "scheduler");

			this.scheduler = scheduler;
			TriggeredReminders = scheduler.TriggeredReminders;

			SnoozeList = CreateSnoozeList(DateTime.MaxValue);

			DismissAllCommand = new DelegateCommand(DismissAll);
			OpenItemCommand = new DelegateCommand(OpenItem);
			DismissCommand = new DelegateCommand(Dismiss);
			SnoozeCommand = new DelegateCommand(Snooze);

			WindowClosingCommand = new DelegateCommand<CancelEventArgs>(Closing);

			UpdateTitle();
			SnoozeListUpdateTimer = new DispatcherTimer();
			TimeBeforeAppointmentStartUpdateTimer = new DispatcherTimer();
			// The timers must exist before SelectedReminders is assigned below, because that
			// assignment raises PropertyChanged and reaches UpdateSnoozeList, which uses
			// SnoozeListUpdateTimer.
			UpdateTimeBeforeAppointmentStart();

			// The handler is attached before SelectedReminders is first set, so the initial
			// selection already fills Description and rebuilds SnoozeList for the selected
			// appointment.
			PropertyChanged += OnPropertyChanged;
			TriggeredReminders.CollectionChanged += OnAlertsCollectionChanged;

			List<object> selectedReminders = new List<object>();
			if (TriggeredReminders.Count > 0)
				selectedReminders.Add(TriggeredReminders[0]);
			SelectedReminders = selectedReminders;
		}

		#region Properties
		public ObservableCollection<TriggeredReminder> TriggeredReminders {
			get { return GetProperty(() => TriggeredReminders); }
			private set { SetProperty(() => TriggeredReminders, value); }
		}
		public string Title {
			get { return GetProperty(() => Title); }
			private set { SetProperty(() => Title, value); }
		}
		public string Description {
			get { return GetProperty(() => Description); }
			set { SetProperty(() => Description, value); }
		}
		public List<object> SelectedReminders {
			get { return GetProperty(() => SelectedReminders); }
			set { SetProperty(() => SelectedReminders, value); }
		}
		public TimeSpan SnoozeValue {
			get { return GetProperty(() => SnoozeValue); }
			set { SetProperty(() => SnoozeValue, value); }
		}
		public List<SnoozeItem> SnoozeList {
			get { return GetProperty(() => SnoozeList); }
			set { SetProperty(() => SnoozeList, value); }
		}
		/// <summary>
		/// The value is computed on every read and the setter discards input;
		/// OnSelectedRemindersChanged raises the change notification so bindings read it again.
		/// </summary>
		public bool CanOpenAppointmentWindow {
			get { return CanEditAppointment(); }
			set { }
		}

		public DelegateCommand DismissAllCommand {
			get { return GetProperty(() => DismissAllCommand); }
			set { SetProperty(() => DismissAllCommand, value); }
		}
		public DelegateCommand OpenItemCommand {
			get { return GetProperty(() => OpenItemCommand); }
			set { SetProperty(() => OpenItemCommand, value); }
		}
		public DelegateCommand DismissCommand {
			get { return GetProperty(() => DismissCommand); }
			set { SetProperty(() => DismissCommand, value); }
		}
		public DelegateCommand SnoozeCommand {
			get { return GetProperty(() => SnoozeCommand); }
			set { SetProperty(() => SnoozeCommand, value); }
		}
		public DelegateCommand<CancelEventArgs> WindowClosingCommand {
			get { return GetProperty(() => WindowClosingCommand); }
			set { SetProperty(() => WindowClosingCommand, value); }
		}

		public ICurrentWindowService CurrentWindowService { get { return GetService<ICurrentWindowService>(); } }
		AppointmentItem SelectedAppointment {
			get { return GetSelectedReminder(0).Return(x => x.Appointment, (Func<AppointmentItem>)null); }
		}
		DispatcherTimer SnoozeListUpdateTimer { get; set; }
		DispatcherTimer TimeBeforeAppointmentStartUpdateTimer { get; set; }
		#endregion

		TriggeredReminder GetSelectedReminder(int index) {
			return SelectedReminders[index] as TriggeredReminder;
		}
		bool CanEditAppointment() {
			// The count check runs first and short-circuits, so SelectedAppointment, which reads
			// index 0, is only evaluated when exactly one reminder is selected.
			return SelectedReminders.Count == 1 && CanEditAppointmentCore(SelectedAppointment);
		}
		bool CanEditAppointmentCore(AppointmentItem apt) {
			return scheduler.AppointmentOperationHelper.CanEditAppointment(apt);
		}
		/// <summary>
		/// Builds the snooze choices in two groups: relative-to-start entries whose moment
		/// (minAppointmentTime plus the span) is still after now, then the fixed spans. For
		/// example, start 10:00 with a span giving 9:45 is skipped when now is 9:50. Each rebuild
		/// resets SnoozeValue to the first fixed span.
		/// </summary>
		List<SnoozeItem> CreateSnoozeList(DateTime minAppointmentTime) {
			List<SnoozeItem> list = new List<SnoozeItem>();
			DateTime now = scheduler.GetClientTime();
			int count = ReminderTimeSpans.BeforeStartTimeSpanValues.Length;
			for (int i = 0; i < count; i++) {
				TimeSpan timeBeforeStart = ReminderTimeSpans.BeforeStartTimeSpanValues[i];
				if (minAppointmentTime + timeBeforeStart <= now)
					continue;

				string displayText = HumanReadableTimeSpanHelper.ToString(timeBeforeStart);
				displayText = string.Format(SchedulerLocalizer.GetString(SchedulerStringId.Format_TimeBeforeStart), displayText);
				list.Add(new SnoozeItem(displayText, timeBeforeStart));
			}

			int beforeCount = list.Count;
			TimeSpan[] timeSpans = ReminderTimeSpans.ReminderTimeSpanWithoutZeroValues;
			count = timeSpans.Length;
			for (int i = 0; i < count; i++) {
				string displayText = HumanReadableTimeSpanHelper.ToString(timeSpans[i]);
				list.Add(new SnoozeItem(displayText, timeSpans[i]));
			}
			if (beforeCount < list.Count)
				SnoozeValue = list[beforeCount].TimeSpan;

			return list;
		}
		void OnPropertyChanged(object sender, PropertyChangedEventArgs e) {
			if (e.PropertyName == "SelectedReminders")
				OnSelectedRemindersChanged();
		}
		/// <summary>
		/// With no selection, Description keeps its previous text; only the one-item and many-item
		/// cases rewrite it.
		/// </summary>
		void OnSelectedRemindersChanged() {
			int selectedCount = SelectedReminders.Count;
			if (selectedCount == 1) {
				string pattern = SchedulerLocalizer.GetString(SchedulerStringId.Caption_StartTime);
				AppointmentItem selectedAppointment = SelectedAppointment;
				// The interval start is converted from the scheduler's operation time into the
				// appointment's own time zone before it is shown.
				DateTime start = scheduler.TimeZoneEngine.FromOperationTime(selectedAppointment.GetInterval().Start, selectedAppointment.TimeZoneId);
				Description = string.Format(pattern, start.ToString());
			}
			else if (selectedCount > 1)
				Description = string.Format(SchedulerLocalizer.GetString(SchedulerStringId.Caption_NAppointmentsAreSelected), selectedCount);

			RaisePropertyChanged(() => CanOpenAppointmentWindow);
			UpdateSnoozeList();
		}
		void OnAlertsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			UpdateTitle();
			UpdateTimeBeforeAppointmentStart();
			// The window closes only when no reminders remain and a window service is attached to
			// this view model.
			if (TriggeredReminders.Count == 0 && CurrentWindowService != null)
			   CurrentWindowService.Close();
		}
		void UpdateTitle() {
			int count = TriggeredReminders.Count;
			string format = count == 1 ? SchedulerLocalizer.GetString(SchedulerStringId.Caption_Reminder) : SchedulerLocalizer.GetString(SchedulerStringId.Caption_Reminders);
			Title = string.Format(format, count);
		}
		/// <summary>
		/// Iterates a copy so the loop is unaffected if dismissing a reminder changes
		/// TriggeredReminders.
		/// </summary>
		void DismissAll() {
			TriggeredReminder[] reminders = new TriggeredReminder[TriggeredReminders.Count];
			TriggeredReminders.CopyTo(reminders, 0);
			for (int i = 0; i < reminders.Length; i++)
				reminders[i].Reminder.Dismiss();
		}
		void Dismiss() {
			if (SelectedReminders.Count <= 0)
				return;
			// The position of the first selected reminder is recorded before dismissing, so the
			// selection can move to the reminder that slides into that slot. With A, B, C, D and B
			// selected, dismissing leaves A, C, D and index 1 selects C.
			int index = TriggeredReminders.IndexOf(SelectedReminders[0] as TriggeredReminder);
			for (int i = SelectedReminders.Count - 1; i >= 0; i--)
				GetSelectedReminder(i).Do(x => x.Reminder.Dismiss());
			// Clamping handles dismissing the last items: if the list shrinks to two, index 3
			// becomes 1; an empty list gives -1 and the method returns.
			index = Math.Min(index, TriggeredReminders.Count - 1);
			if (index < 0)
				return;
			// Only reselects when no selected reminder is still triggered.
			if (!SelectedReminders.Any(x => TriggeredReminders.Contains(x as TriggeredReminder))) {
				SelectedReminders = new List<object> { TriggeredReminders[index] };
			}
		}
		void Snooze() {
			// Every selected reminder is snoozed by the same SnoozeValue currently chosen in the
			// list.
			for (int i = SelectedReminders.Count - 1; i >= 0; i--)
				GetSelectedReminder(i).Do(x => x.Reminder.Snooze(SnoozeValue));
		}
		void OpenItem() {
			foreach (TriggeredReminder item in SelectedReminders)
				scheduler.WindowsBehavior.ShowAppointmentWindow(item.Appointment, false);
		}
		/// <summary>
		/// The close is never cancelled; after this, collection and selection changes no longer
		/// update the view model.
		/// </summary>
		void Closing(CancelEventArgs cancelEventArgs) {
			StopTimers();
			PropertyChanged -= OnPropertyChanged;
			TriggeredReminders.CollectionChanged -= OnAlertsCollectionChanged;
		}
		void StopTimers() {
			SnoozeListUpdateTimer.Stop();
			TimeBeforeAppointmentStartUpdateTimer.Stop();
		}

		void UpdateSnoozeList() {
			int selectedCount = SelectedReminders.Count;
			// DateTime.MaxValue marks "no selected appointment"; the earliest Start among the
			// selected reminders replaces it, and entries that are not TriggeredReminder are
			// skipped.
			DateTime minDateTime = DateTime.MaxValue;
			for (int i = 0; i < selectedCount; i++) {
				TriggeredReminder reminder = SelectedReminders[i] as TriggeredReminder;
				if (reminder != null) {
					AppointmentItem item = reminder.Appointment;
					minDateTime = DateTimeHelper.Min(item.Start, minDateTime);
				}
			}
			SnoozeList = CreateSnoozeList(minDateTime);
			SetupUpdateSnoozeListTimer(minDateTime);
		}
		/// <summary>
		/// Schedules a rebuild for the moment the earliest non-positive snooze entry stops being
		/// valid. With a selected appointment starting at 10:00 and that entry at 9:55, a now of
		/// 9:50 gives a 5-minute interval.
		/// </summary>
		void SetupUpdateSnoozeListTimer(DateTime minDateTime) {
			SnoozeListUpdateTimer.Stop();
			// Returning early avoids adding spans to DateTime.MaxValue and leaves the timer
			// stopped when nothing is selected.
			if (minDateTime == DateTime.MaxValue)
				return;

			int count = SnoozeList.Count;
			TimeSpan minTimeSpan = TimeSpan.MaxValue;
			for (int i = 0; i < count; i++) {
				SnoozeItem item = SnoozeList[i];
				TimeSpan timeSpan = item.TimeSpan;
				if (timeSpan.Ticks <= 0)
					minTimeSpan = DateTimeHelper.Min(timeSpan, minTimeSpan);
			}
			// No non-positive entries leaves minTimeSpan at TimeSpan.MaxValue, so nothing will
			// expire and no timer is needed.
			if (minTimeSpan.Ticks > 0)
				return;
			TimeSpan nextUpdateInterval = minDateTime + minTimeSpan - scheduler.GetClientTime();
			if (nextUpdateInterval.Ticks < 0)
				return;
			SnoozeListUpdateTimer.Interval = nextUpdateInterval;
			// Removing before adding keeps exactly one Tick handler across repeated rebuilds.
			SnoozeListUpdateTimer.Tick -= OnSnoozeListUpdateTimerTick;
			SnoozeListUpdateTimer.Tick += OnSnoozeListUpdateTimerTick;
			SnoozeListUpdateTimer.Start();
		}
		void OnSnoozeListUpdateTimerTick(object sender, EventArgs e) {
			UpdateSnoozeList();
		}
		void OnTimeBeforeAppointmentStartUpdateTimerTick(object sender, EventArgs e) {
			UpdateTimeBeforeAppointmentStart();
		}
		/// <summary>
		/// Every reminder is refreshed against the same now. The timer interval is the smallest
		/// display unit among them, so the fastest-changing countdown is redrawn in time. With no
		/// reminders, the timer stays stopped.
		/// </summary>
		void UpdateTimeBeforeAppointmentStart() {
			TimeBeforeAppointmentStartUpdateTimer.Stop();
			if (TriggeredReminders.Count == 0)
				return;
			DateTime now = scheduler.GetClientTime();
			TimeSpan minUpdateInterval = TimeSpan.MaxValue;
			foreach (TriggeredReminder item in TriggeredReminders) {
				item.UpdateTimeBeforeAppointmentStart(now);
				if (minUpdateInterval > item.TimeBeforeAppointmentStartUnit)
					minUpdateInterval = item.TimeBeforeAppointmentStartUnit;
			}

			TimeBeforeAppointmentStartUpdateTimer.Interval = minUpdateInterval;
			TimeBeforeAppointmentStartUpdateTimer.Tick -= OnTimeBeforeAppointmentStartUpdateTimerTick;
			TimeBeforeAppointmentStartUpdateTimer.Tick += OnTimeBeforeAppointmentStartUpdateTimerTick;
			TimeBeforeAppointmentStartUpdateTimer.Start();
		}
	}

	/// <summary>
	/// An immutable pairing of the text shown in the snooze list with the span passed to Snooze.
	/// </summary>
	public class SnoozeItem {
		readonly string displayText;
		readonly TimeSpan timeSpan;
		public SnoozeItem(string displayText, TimeSpan timeSpan) {
			this.displayText = displayText;
			this.timeSpan = timeSpan;
		}
		public string DisplayText { get { return displayText; } }
		public TimeSpan TimeSpan { get { return timeSpan; } }
	}
}
