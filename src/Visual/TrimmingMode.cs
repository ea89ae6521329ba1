/*
 * Declares two values. None is zero, so an unset TrimmingMode reads None.
 */
namespace DevExpress.Xpf.Scheduling.Visual {
	public enum TrimmingMode {
		None,
		Opacity
	}
}
