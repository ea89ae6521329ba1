/*
 * Handler signature taking a sender and AppointmentItemImportingEventArgs, returning nothing.
 */
namespace DevExpress.Xpf.Scheduling.iCalendar {
	public delegate void AppointmentItemImportingEventHandler(object sender, AppointmentItemImportingEventArgs e);
}
