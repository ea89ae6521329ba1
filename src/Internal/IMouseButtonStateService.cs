/*
 * Reports the WPF MouseButtonState of the left, right and middle buttons.
 */
using System.Windows.Input;

namespace DevExpress.Xpf.Scheduling.Internal {
	public interface IMouseButtonStateService {
		MouseButtonState LeftButton { get; }
		MouseButtonState RightButton { get; }
		MouseButtonState MiddleButton { get; }
	}
}
