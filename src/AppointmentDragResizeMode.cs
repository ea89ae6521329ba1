/*
 * Lists the two modes that dragging or resizing an appointment can use.
 */
namespace DevExpress.Xpf.Scheduling {
	public enum AppointmentDragResizeMode {
		SnapToCell,
		Precise
	}
}
