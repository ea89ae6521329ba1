/*
 * Declares handler delegates for four reporting validation events, over appointment items,
 * resource items, work time and date-time ranges. Each takes a sender and its own args type.
 */
using DevExpress.Xpf.Scheduling.Internal;

namespace DevExpress.Xpf.Scheduling.Reporting {
	public delegate void AppointmentItemsValidationEventHandler(object sender, AppointmentItemsValidationEventArgs e);
	public delegate void ResourceItemsValidationEventHandler(object sender, ResourceItemsValidationEventArgs e);
	public delegate void WorkTimeValidationEventHandler(object sender, WorkTimeValidationEventArgs e);
	public delegate void DateTimeRangesValidationEventHandler(object sender, DateTimeRangesValidationEventArgs e);
}
