/*
 * Runs a scroll described by an OfficeScrollInfo and reports whether that scroll has stopped.
 */
namespace DevExpress.Xpf.Scheduling.Input {
	public interface IOfficeScrollRunner {
		void Run(OfficeScrollInfo info);
		bool IsScrollStopped(OfficeScrollInfo info);
	}
}
