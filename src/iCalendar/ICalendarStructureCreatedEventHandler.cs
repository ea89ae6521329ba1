/*
 * Handler signature taking a sender and ICalendarStructureCreatedEventArgs, with no result.
 */
namespace DevExpress.Xpf.Scheduling.iCalendar {
	public delegate void ICalendarStructureCreatedEventHandler(object sender, ICalendarStructureCreatedEventArgs e);
}
