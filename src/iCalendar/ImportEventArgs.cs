/*
 * Event argument types for iCalendar import. The importing and imported types only pass an
 * appointment item to their bases. The time zone type wraps a TimeZoneInfo whose property has a
 * public setter, so a handler can replace it.
 */
using System;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Scheduling.iCalendar;

namespace DevExpress.Xpf.Scheduling.iCalendar {
	public class AppointmentItemImportingEventArgs : AppointmentItemCancelEventArgs {
		public AppointmentItemImportingEventArgs(AppointmentItem apt) 
		: base(apt) { }
	}

	public class AppointmentItemImportedEventArgs : AppointmentItemEventArgs {
		public AppointmentItemImportedEventArgs(AppointmentItem apt) 
		: base(apt) { }

	}

	public class TimeZoneCustomizationEventArgs : EventArgs {
		public TimeZoneInfo TimeZone { get; set; }
		public TimeZoneCustomizationEventArgs(TimeZoneInfo timeZoneInfo) {
			TimeZone = timeZoneInfo;
		}
	}
}
