/*
 * Handler signature taking a sender and AppointmentItemExportingEventArgs, returning nothing.
 */
namespace DevExpress.Xpf.Scheduling.iCalendar {
	public delegate void AppointmentItemExportingEventHandler(object sender, AppointmentItemExportingEventArgs e);
}
