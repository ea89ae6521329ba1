// Stand-in for the scheduling core's mail-client exchange workers (the client's calendar is an in-memory folder here); a series goes with its changed and deleted occurrences.
using System;
using System.Collections;
using System.Collections.Generic;
using DevExpress.XtraScheduler.Native;
using DevExpress.XtraScheduler.Outlook.Interop;

namespace DevExpress.XtraScheduler.Outlook.Native {
	public abstract class OutlookExchangeManager {
		readonly OutlookSynchronizer synchronizer;
		protected OutlookExchangeManager(OutlookSynchronizer synchronizer) {
			this.synchronizer = synchronizer;
		}
		protected bool IsTerminated { get { return synchronizer.IsTerminated; } }
		public abstract void Synchronize();
		protected Dictionary<string, Appointment> GetLinkedAppointments() {
			Dictionary<string, Appointment> result = new Dictionary<string, Appointment>();
			foreach(Appointment apt in synchronizer.Appointments) {
				if(!apt.IsBase)
					continue;
				string id = synchronizer.GetAppointmentForeignId(apt);
				if(id != null && !result.ContainsKey(id))
					result.Add(id, apt);
			}
			return result;
		}
		protected bool CanSynchronize(Appointment apt, SynchronizeOperation operation) {
			return synchronizer.RaiseSynchronizing(apt, operation);
		}
		protected void OnSynchronized(Appointment apt) {
			synchronizer.RaiseSynchronized(apt);
		}
		protected static void AssignRule(IRecurrenceInfo source, IRecurrenceInfo target) {
			target.Type = source.Type;
			target.Start = source.Start;
			target.End = source.End;
			target.Range = source.Range;
			target.OccurrenceCount = source.OccurrenceCount;
			target.Periodicity = source.Periodicity;
			target.WeekDays = source.WeekDays;
			target.DayNumber = source.DayNumber;
			target.WeekOfMonth = source.WeekOfMonth;
			target.Month = source.Month;
		}
	}
	public class OutlookImportSynchronizeManager : OutlookExchangeManager {
		readonly OutlookImportSynchronizer synchronizer;
		public OutlookImportSynchronizeManager(OutlookImportSynchronizer synchronizer) : base(synchronizer) {
			this.synchronizer = synchronizer;
		}
		public override void Synchronize() {
			IList appointments = synchronizer.Appointments;
			Dictionary<string, Appointment> linked = GetLinkedAppointments();
			List<Appointment> removed = new List<Appointment>();
			if(!synchronizer.KeepSchedulerData)
				foreach(Appointment apt in appointments)
					if(apt.IsBase && synchronizer.GetAppointmentForeignId(apt) == null)
						removed.Add(apt);
			foreach(_AppointmentItem olApt in new List<_AppointmentItem>(synchronizer.CalendarFolder.Items)) {
				if(IsTerminated)
					return;
				Appointment apt;
				if(linked.TryGetValue(olApt.EntryID, out apt)) {
					linked.Remove(olApt.EntryID);
					if(!CanSynchronize(apt, SynchronizeOperation.Replace))
						continue;
					Assign(olApt, apt);
				} else {
					apt = synchronizer.CreateAppointment();
					Assign(olApt, apt);
					synchronizer.SetAppointmentForeignId(apt, olApt);
					if(!CanSynchronize(apt, SynchronizeOperation.Create))
						continue;
					appointments.Add(apt);
				}
				if(olApt.IsRecurring)
					ImportExceptions(olApt, apt, appointments);
				OnSynchronized(apt);
			}
			removed.AddRange(linked.Values);
			foreach(Appointment apt in removed) {
				if(IsTerminated)
					return;
				if(!CanSynchronize(apt, SynchronizeOperation.Delete))
					continue;
				foreach(Appointment exception in apt.GetExceptions())
					appointments.Remove(exception);
				appointments.Remove(apt);
				OnSynchronized(apt);
			}
		}
		void ImportExceptions(_AppointmentItem olApt, Appointment pattern, IList appointments) {
			RecurrencePattern olPattern = olApt.GetRecurrencePattern();
			foreach(RecurrenceException olException in olPattern.Exceptions) {
				List<int> indexes = OccurrenceCalculator.FindOccurrenceIndexes(olPattern, TimeSpan.Zero, new TimeInterval(olException.OriginalDate, olException.OriginalDate.AddTicks(1)));
				if(indexes.Count == 0)
					continue;
				Appointment exception = pattern.GetExceptions().Find(x => x.RecurrenceIndex == indexes[0]) ?? pattern.CreateOccurrence(indexes[0]);
				if(olException.AppointmentItem != null)
					Assign(olException.AppointmentItem, exception);
				exception.Type = olException.AppointmentItem != null ? AppointmentType.ChangedOccurrence : AppointmentType.DeletedOccurrence;
				synchronizer.SetAppointmentForeignId(exception, olApt);
				if(!appointments.Contains(exception))
					appointments.Add(exception);
			}
		}
		static void Assign(_AppointmentItem olApt, Appointment apt) {
			if(apt.IsBase)
				apt.Type = olApt.IsRecurring ? AppointmentType.Pattern : AppointmentType.Normal;
			apt.Subject = olApt.Subject;
			apt.Location = olApt.Location;
			apt.Description = olApt.Body;
			apt.AllDay = olApt.AllDayEvent;
			apt.Start = olApt.Start;
			apt.End = olApt.End;
			if(olApt.IsRecurring)
				AssignRule(olApt.GetRecurrencePattern(), apt.RecurrenceInfo);
		}
	}
	public class OutlookExportSynchronizeManager : OutlookExchangeManager {
		readonly OutlookExportSynchronizer synchronizer;
		public OutlookExportSynchronizeManager(OutlookExportSynchronizer synchronizer) : base(synchronizer) {
			this.synchronizer = synchronizer;
		}
		public override void Synchronize() {
			OutlookCalendarFolder folder = synchronizer.CalendarFolder;
			Dictionary<string, _AppointmentItem> items = new Dictionary<string, _AppointmentItem>();
			foreach(_AppointmentItem olApt in folder.Items)
				items[olApt.EntryID] = olApt;
			List<Appointment> source = new List<Appointment>(synchronizer.CalculateSourceObjectCount());
			foreach(Appointment apt in synchronizer.Appointments)
				if(apt.IsBase)
					source.Add(apt);
			foreach(Appointment apt in source) {
				if(IsTerminated)
					return;
				string id = synchronizer.GetAppointmentForeignId(apt);
				_AppointmentItem olApt;
				if(id != null && items.TryGetValue(id, out olApt)) {
					items.Remove(id);
					if(!CanSynchronize(apt, SynchronizeOperation.Replace))
						continue;
				} else {
					if(!CanSynchronize(apt, SynchronizeOperation.Create))
						continue;
					olApt = folder.Add();
					synchronizer.SetAppointmentForeignId(apt, olApt);
				}
				Assign(apt, olApt);
				OnSynchronized(apt);
			}
			if(synchronizer.KeepOutlookData)
				return;
			foreach(_AppointmentItem olApt in items.Values) {
				if(IsTerminated)
					return;
				if(!CanSynchronize(null, SynchronizeOperation.Delete))
					continue;
				folder.Remove(olApt);
				OnSynchronized(null);
			}
		}
		void Assign(Appointment apt, _AppointmentItem olApt) {
			olApt.Subject = apt.Subject;
			olApt.Location = apt.Location;
			olApt.Body = apt.Description;
			olApt.AllDayEvent = apt.AllDay;
			olApt.Start = apt.Start;
			olApt.End = apt.End;
			if(apt.Type != AppointmentType.Pattern) {
				olApt.ClearRecurrencePattern();
				return;
			}
			RecurrencePattern olPattern = olApt.GetRecurrencePattern();
			AssignRule(apt.RecurrenceInfo, olPattern);
			olPattern.Exceptions.Clear();
			foreach(Appointment exception in apt.GetExceptions()) {
				_AppointmentItem changed = null;
				if(exception.Type == AppointmentType.ChangedOccurrence) {
					changed = new _AppointmentItem(olApt.EntryID);
					Assign(exception, changed);
				}
				olPattern.Exceptions.Add(new RecurrenceException(OccurrenceCalculator.GetOccurrenceStart(apt.RecurrenceInfo, exception.RecurrenceIndex), changed));
				synchronizer.SetAppointmentForeignId(exception, olApt);
			}
		}
	}
}
