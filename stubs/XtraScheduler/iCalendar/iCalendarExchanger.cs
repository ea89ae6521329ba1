// Stand-in for the scheduling core's shared part of iCalendar import and export: settings, termination and events.
using System;
using System.Runtime.CompilerServices;
using DevExpress.XtraScheduler.Native;

// The library overrides this code's protected internal members as protected internal, which needs internal access.
[assembly: InternalsVisibleTo("DevExpress.Xpf.Scheduling.v17.2")]

namespace DevExpress.XtraScheduler.iCalendar {
	public delegate void iCalendarStructureCreatedEventHandler(object sender, iCalendarStructureCreatedEventArgs e);
	public class iCalendarStructureCreatedEventArgs : EventArgs {
		public iCalendarStructureCreatedEventArgs(iCalendarContainer calendars) {
			Calendars = calendars;
		}
		public iCalendarContainer Calendars { get; private set; }
	}
	public delegate void CustomizeConvertedTimeZoneHandler(object sender, TimeZoneCustomizationEventArgs e);
	public class TimeZoneCustomizationEventArgs : EventArgs {
		public TimeZoneCustomizationEventArgs(TimeZoneInfo timeZone) {
			TimeZone = timeZone;
		}
		public TimeZoneInfo TimeZone { get; set; }
	}
	public abstract class iCalendarExchanger {
		string customPropertyIdentifier = "SCHEDULER";
		public string CustomPropertyIdentifier {
			get { return customPropertyIdentifier; }
			set { customPropertyIdentifier = string.IsNullOrEmpty(value) ? "SCHEDULER" : value; }
		}
		public bool IsTermination { get; private set; }
		protected TimeZoneInfo OperationTimeZone { get { return timeZoneEngine != null ? timeZoneEngine.OperationTimeZone : TimeZoneInfo.Local; } }
		TimeZoneEngine timeZoneEngine;
		public event ExchangeExceptionEventHandler OnException;
		public event ExchangeAppointmentEventHandler GetAppointmentForeignId;
		public event iCalendarStructureCreatedEventHandler CalendarStructureCreated;
		public void Terminate() {
			IsTermination = true;
		}
		protected internal void ResetTermination() {
			IsTermination = false;
		}
		protected internal virtual void Initialize(TimeZoneEngine timeZoneEngine) {
			this.timeZoneEngine = timeZoneEngine;
		}
		protected internal virtual iCalendarContainer CreateCalendarContainer() {
			return new iCalendarContainer();
		}
		protected bool RaiseException(Exception e) {
			ExchangeExceptionEventArgs args = new ExchangeExceptionEventArgs(e);
			if(OnException != null)
				OnException(this, args);
			return args.Handled;
		}
		protected object RaiseGetAppointmentForeignId(Appointment apt, object id) {
			ExchangeAppointmentEventArgs args = new ExchangeAppointmentEventArgs(apt, id);
			if(GetAppointmentForeignId != null)
				GetAppointmentForeignId(this, args);
			return args.Id;
		}
		protected void RaiseCalendarStructureCreated(iCalendarContainer calendars) {
			if(CalendarStructureCreated != null)
				CalendarStructureCreated(this, new iCalendarStructureCreatedEventArgs(calendars));
		}
	}
}
