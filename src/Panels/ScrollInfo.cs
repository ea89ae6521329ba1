/*
 * Declares an empty public class with no members or behaviour.
 */
namespace DevExpress.Xpf.Scheduling.Panels {
	public class ScrollInfo {
	}
}
