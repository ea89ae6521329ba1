/*
 * Declares a single read-only FlyoutControl property and no way to set it.
 */
using DevExpress.Xpf.Editors.Flyout;

namespace DevExpress.Xpf.Scheduling.Visual {
	public interface IAppointmentFlyoutProvider {
		FlyoutControl Flyout { get; }
	}
}
