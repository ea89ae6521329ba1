/*
 * Resize state: the shared drag and resize data plus the side of the appointment being resized.
 */
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Internal {
	class AppointmentResizeContext : AppointmentDragResizeContextBase {
		public ResizedSide ResizedSide { get; set; }
	}
}
