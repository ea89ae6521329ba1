/*
 * Looks up the drag-resize view model that goes with a given appointment.
 */
using DevExpress.Mvvm.Native;

namespace DevExpress.Xpf.Scheduling.Internal {
	public interface IAppointmentDragResizeContext {
		AppointmentDragResizeViewModel FindViewModel(AppointmentItem appointment);
	}
}
