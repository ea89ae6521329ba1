// Stand-in for the scheduling core's appointment reminder, the contract of an object that holds reminders, and the reminder defaults.
using System;
using DevExpress.XtraScheduler.Native;
namespace DevExpress.XtraScheduler {
	public class Reminder {
		TimeSpan timeBeforeStart;
		DateTime alertTime;
		public Reminder(Appointment appointment) {
			Appointment = appointment;
			TimeBeforeStart = RemindersSettings.DefaultTimeBeforeStart;
		}
		public Appointment Appointment { get; private set; }
		public TimeSpan TimeBeforeStart {
			get { return timeBeforeStart; }
			set {
				timeBeforeStart = value;
				AlertTime = value == TimeSpan.MinValue ? DateTime.MaxValue : Appointment.Start - value;
			}
		}
		public DateTime AlertTime {
			get { return alertTime; }
			set {
				if(alertTime == value)
					return;
				alertTime = value;
				if(AlertTimeChanged != null)
					AlertTimeChanged(this, EventArgs.Empty);
			}
		}
		public event EventHandler AlertTimeChanged;
		public void Snooze(TimeSpan span) {
			AlertTime = span.Ticks <= 0 ? AlertedStart + span : OperationNow + span;
		}
		public void Dismiss() {
			if(Appointment.Type == AppointmentType.Pattern && Appointment.RecurrenceInfo != null && AlertTime != DateTime.MaxValue) {
				DateTime? next = OccurrenceCalculator.FindStartAfter(Appointment.RecurrenceInfo, DateTimeHelper.Max(AlertedStart, OperationNow));
				while(next != null && IsException(next.Value))
					next = OccurrenceCalculator.FindStartAfter(Appointment.RecurrenceInfo, next.Value);
				if(next != null) {
					AlertTime = next.Value - TimeBeforeStart;
					return;
				}
			}
			IAppointmentReminders owner = Appointment as IAppointmentReminders;
			if(owner != null)
				owner.Reminders.Remove(this);
			AlertTime = DateTime.MaxValue;
		}
		// Now in the scheduler's time zone, that of the engine the appointment works in.
		DateTime OperationNow {
			get {
				TimeZoneEngine engine = ((IInternalAppointment)Appointment).TimeZoneEngine;
				return engine == null ? DateTime.Now : engine.ToOperationTime(DateTime.Now, null);
			}
		}
		// The start of the occurrence that the alert is for: the last one that starts by the alert
		// time plus the time before start, where a snooze leaves it.
		internal DateTime AlertedStart {
			get {
				if(Appointment.Type != AppointmentType.Pattern || Appointment.RecurrenceInfo == null)
					return Appointment.Start;
				return OccurrenceCalculator.FindLastStartUntil(Appointment.RecurrenceInfo, AlertTime + TimeBeforeStart) ?? Appointment.Start;
			}
		}
		bool IsException(DateTime start) {
			foreach(Appointment exception in Appointment.GetExceptions())
				if(OccurrenceCalculator.GetOccurrenceStart(Appointment.RecurrenceInfo, exception.RecurrenceIndex) == start)
					return true;
			return false;
		}
	}
	public interface IAppointmentReminders {
		NotificationCollection<Reminder> Reminders { get; }
		event EventHandler<CollectionChangedEventArgs<Reminder>> PreviewCollectionChanged;
	}
}
namespace DevExpress.XtraScheduler.Native {
	public static class RemindersSettings {
		public static readonly TimeSpan DefaultTimeBeforeStart = TimeSpan.FromMinutes(15);
	}
}
