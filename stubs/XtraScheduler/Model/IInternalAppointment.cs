// Stand-in for the scheduling core's internal contract of an appointment: the time zone engine it works in and its own time interval.
namespace DevExpress.XtraScheduler.Native {
	public interface IInternalAppointment {
		TimeZoneEngine TimeZoneEngine { get; set; }
		TimeInterval CreateInterval();
	}
}
