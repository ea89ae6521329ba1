/*
 * Handler signature taking a sender and AppointmentItemExportedEventArgs, with no result.
 */
namespace DevExpress.Xpf.Scheduling.iCalendar {
	public delegate void AppointmentItemExportedEventHandler(object sender, AppointmentItemExportedEventArgs e);
}
