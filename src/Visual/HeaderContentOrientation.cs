/*
 * Declares three values. Default is zero, so unset fields and default(...) yield Default.
 */
namespace DevExpress.Xpf.Scheduling.Visual {
	public enum HeaderContentOrientation {
		Default,
		Horizontal,
		Vertical
	}
}
