// Stand-in for the scheduling core's appointment abstraction.
using System;
namespace DevExpress.XtraScheduler {
	public interface Appointment {
		object Id { get; }
		AppointmentType Type { get; set; }
		DateTime Start { get; set; }
		DateTime End { get; set; }
		bool AllDay { get; set; }
		string Subject { get; set; }
		string Description { get; set; }
		string Location { get; set; }
		object LabelId { get; set; }
		object StatusId { get; set; }
		bool IsBase { get; }
		bool IsException { get; }
		int RecurrenceIndex { get; }
		Appointment RecurrencePattern { get; }
		IRecurrenceInfo RecurrenceInfo { get; }
		AppointmentResourceIdCollection ResourceIds { get; }
		CustomFieldCollection CustomFields { get; }
		Appointment CreateOccurrence(int recurrenceIndex);
		AppointmentBaseCollection GetExceptions();
	}
}
