/*
 * Three settings, Auto, Always and Never, for navigation button visibility.
 */
namespace DevExpress.Xpf.Scheduling {
	public enum NavigationButtonVisibility {
		Auto,
		Always,
		Never
	}
}
