/*
 * Handler signature taking a sender and TimeZoneCustomizationEventArgs, returning nothing.
 */
namespace DevExpress.Xpf.Scheduling.iCalendar {
	public delegate void CustomizeConvertedTimeZoneHandler(object sender, TimeZoneCustomizationEventArgs e);
}
