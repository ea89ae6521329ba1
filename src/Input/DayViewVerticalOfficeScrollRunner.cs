using DevExpress.Xpf.Scheduling.Visual;

namespace DevExpress.Xpf.Scheduling.Input {
	public class DayViewVerticalOfficeScrollRunner : IOfficeScrollRunner {
		/// <summary>
		/// Example: an edge step of -25 scrolls by -0.5 per Run.
		/// </summary>
		const double speedFactor = 0.02;
		public bool IsScrollStopped(OfficeScrollInfo info) {
			SchedulerScrollViewer viewer = info.Viewer;
			// Reports stopped at the end the step heads for: the top for a negative step, the
			// bottom for a positive one.
			if (info.Offset < 0)
				return !(viewer.VerticalOffset > 0);
			return !(viewer.VerticalOffset < viewer.ScrollableHeight);
		}
		public void Run(OfficeScrollInfo info) {
			double offset = info.Offset * speedFactor;
			SchedulerScrollViewer viewer = info.Viewer;
			viewer.ScrollToVerticalOffset(viewer.VerticalOffset + offset);
		}
	}
}
