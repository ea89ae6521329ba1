/*
 * Exposes a settable double AppointmentsViewport for an appointments container.
 */
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Panels {
	public interface IAppointmentsContainer {
		double AppointmentsViewport { get; set; }
	}
}
