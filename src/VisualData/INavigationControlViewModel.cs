/*
 * Pairs settable back and next visibility flags with settable WPF ICommand properties. It also
 * exposes a read-only interval and resource.
 */
using DevExpress.XtraScheduler;
using System.Windows.Input;

namespace DevExpress.Xpf.Scheduling.VisualData {
	public interface INavigationControlViewModel {
		bool ShowBackNavigationButton { get; set; }
		bool ShowNextNavigationButton { get; set; }
		ICommand GoBackCommand { get; set; }
		ICommand GoNextCommand { get; set; }
		TimeInterval Interval { get; }
		ResourceItem Resource { get; }
	}
}
