using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using DevExpress.Xpf.Scheduling.Common;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Xpf.Scheduling {
	public class TriggeredReminder : INotifyPropertyChanged {
		static readonly TimeSpan[] displayUnits = { TimeSpan.FromDays(7), TimeSpan.FromDays(1), TimeSpan.FromHours(1), TimeSpan.FromMinutes(1) };
		string timeBeforeAppointmentStart;
		internal TriggeredReminder(AppointmentItem owner, Reminder reminder) {
			Owner = owner;
			Reminder = reminder;
			Appointment = GetAlertedAppointment(owner, reminder);
		}
		public AppointmentItem Appointment { get; private set; }
		public Reminder Reminder { get; private set; }
		public string TimeBeforeAppointmentStart { get { return timeBeforeAppointmentStart; } }
		internal TimeSpan TimeBeforeAppointmentStartUnit { get; private set; }
		internal AppointmentItem Owner { get; private set; }
		public event PropertyChangedEventHandler PropertyChanged;

		internal void UpdateTimeBeforeAppointmentStart(DateTime now) {
			TimeSpan span = Appointment.Start - now;
			TimeSpan length = span.Duration();
			TimeSpan unit = displayUnits.FirstOrDefault(x => x <= length);
			if(unit == TimeSpan.Zero)
				unit = displayUnits[displayUnits.Length - 1];
			TimeBeforeAppointmentStartUnit = unit;
			string text;
			if(length < unit)
				text = SchedulerLocalizer.GetString(SchedulerStringId.RemindersWindow_Now);
			else {
				text = HumanReadableTimeSpanHelper.ToString(TimeSpan.FromTicks(length.Ticks / unit.Ticks * unit.Ticks));
				if(span < TimeSpan.Zero)
					text = string.Format(SchedulerLocalizer.GetString(SchedulerStringId.RemindersWindow_OverdueTimeBeforeAppointmentStart), text);
			}
			if(text == timeBeforeAppointmentStart)
				return;
			timeBeforeAppointmentStart = text;
			if(PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs("TimeBeforeAppointmentStart"));
		}
		internal bool IsDue(DateTime now) {
			return Reminder.AlertTime <= now && Owner.Reminders.Any(x => x.Reminder == Reminder);
		}
		internal static void CheckReminders(ObservableCollection<TriggeredReminder> triggered, IEnumerable<AppointmentItem> appointments, DateTime now) {
			List<KeyValuePair<AppointmentItem, Reminder>> due = new List<KeyValuePair<AppointmentItem, Reminder>>();
			foreach(AppointmentItem appointment in appointments) {
				if(appointment.Type == AppointmentType.DeletedOccurrence)
					continue;
				foreach(ReminderItem item in appointment.Reminders)
					if(item.Reminder.AlertTime <= now)
						due.Add(new KeyValuePair<AppointmentItem, Reminder>(appointment, item.Reminder));
			}
			for(int i = triggered.Count - 1; i >= 0; i--)
				if(!due.Any(x => x.Value == triggered[i].Reminder))
					triggered.RemoveAt(i);
			foreach(KeyValuePair<AppointmentItem, Reminder> pair in due)
				if(!triggered.Any(x => x.Reminder == pair.Value))
					triggered.Add(new TriggeredReminder(pair.Key, pair.Value));
		}
		// A series keeps one reminder whose alert moves from occurrence to occurrence; the window
		// shows the occurrence that the alert is for.
		static AppointmentItem GetAlertedAppointment(AppointmentItem owner, Reminder reminder) {
			if(owner.Type != AppointmentType.Pattern || reminder.Appointment == null || reminder.Appointment.RecurrenceInfo == null)
				return owner;
			DateTime start = reminder.AlertedStart;
			List<int> indexes = OccurrenceCalculator.FindOccurrenceIndexes(reminder.Appointment.RecurrenceInfo, TimeSpan.Zero, new TimeInterval(start, start.AddTicks(1)));
			AppointmentItem occurrence = indexes.Count > 0 ? owner.GetOccurrence(indexes[0]) : null;
			return occurrence ?? owner;
		}
	}
}
