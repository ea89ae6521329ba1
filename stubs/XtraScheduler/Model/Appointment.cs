// Stand-in for the scheduling core's appointment abstraction.
using System;
namespace DevExpress.XtraScheduler {
	public interface Appointment {
		object Id { get; }
		AppointmentType Type { get; }
		DateTime Start { get; }
		DateTime End { get; }
		bool IsBase { get; }
		bool IsException { get; }
		int RecurrenceIndex { get; }
		Appointment RecurrencePattern { get; }
		IRecurrenceInfo RecurrenceInfo { get; }
		AppointmentResourceIdCollection ResourceIds { get; }
		CustomFieldCollection CustomFields { get; }
		Appointment CreateOccurrence(int recurrenceIndex);
	}
}
