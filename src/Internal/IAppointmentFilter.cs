/*
 * Internal, as it has no modifier; decides, one appointment at a time, whether it passes.
 */
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Internal {
	interface IAppointmentFilter {
		bool Calculate(AppointmentItem appointment);
	}
}
