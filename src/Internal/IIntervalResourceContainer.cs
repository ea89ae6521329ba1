/*
 * Exposes the one IntervalResourcePair a container carries, read-only.
 */
namespace DevExpress.Xpf.Scheduling.Internal {
	public interface IIntervalResourceContainer {
		IntervalResourcePair IntervalResource { get; }
	}
}
