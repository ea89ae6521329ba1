/*
 * Declares four states. Actual is zero, so an unset ContainerState reads Actual rather than Dirty.
 */
namespace DevExpress.Xpf.Scheduling.VisualData {
	public enum ContainerState {
		Actual,
		Dirty,
		LayoutContextProcessed,
		Empty
	}
}
