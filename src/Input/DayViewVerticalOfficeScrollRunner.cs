using DevExpress.Xpf.Scheduling.Visual;

namespace DevExpress.Xpf.Scheduling.Input {
	public class DayViewVerticalOfficeScrollRunner : IOfficeScrollRunner {
		/// <summary>
		/// Example: an edge step of -25 scrolls by -0.5 per Run.
		/// </summary>
		const double speedFactor = 0.02;
		public bool IsScrollStopped(OfficeScrollInfo info) {
			SchedulerScrollViewer viewer = info.Viewer;
			// Reports stopped at either end of the range, including at the very top while the
			// pointer is near the bottom.
			return !(viewer.VerticalOffset > 0 && viewer.VerticalOffset < viewer.ScrollableHeight);
		}
		public void Run(OfficeScrollInfo info) {
			double offset = info.Offset * speedFactor;
			SchedulerScrollViewer viewer = info.Viewer;
			viewer.ScrollToVerticalOffset(viewer.VerticalOffset + offset);
		}
	}
}
