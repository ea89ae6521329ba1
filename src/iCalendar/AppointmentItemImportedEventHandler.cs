/*
 * Handler signature taking a sender and AppointmentItemImportedEventArgs, with no result.
 */
namespace DevExpress.Xpf.Scheduling.iCalendar {
	public delegate void AppointmentItemImportedEventHandler(object sender, AppointmentItemImportedEventArgs e);
}
