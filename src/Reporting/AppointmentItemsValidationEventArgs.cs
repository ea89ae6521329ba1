/*
 * Declares four empty event-argument types for appointment, resource, work-time and date-range
 * validation.
 */
using System;

namespace DevExpress.Xpf.Scheduling.Reporting {
	public class AppointmentItemsValidationEventArgs : EventArgs {
	}
	public class ResourceItemsValidationEventArgs : EventArgs {
	}
	public class WorkTimeValidationEventArgs : EventArgs {
	}
	public class DateTimeRangesValidationEventArgs : EventArgs {
	}
}
