/*
 * Bundles a scroll viewer, a signed step and the runner that performs it. Apply and
 * IsScrollStopped both hand this object to that runner.
 */
using DevExpress.Utils;
using DevExpress.Xpf.Scheduling.Visual;

namespace DevExpress.Xpf.Scheduling.Input {
	public class OfficeScrollInfo {
		private readonly SchedulerScrollViewer viewer;
		private readonly Direction direction;
		private readonly double offset;
		private readonly IOfficeScrollRunner runner;
		internal SchedulerScrollViewer Viewer { get { return viewer; } }
		internal double Offset { get { return offset; } }
		/// <summary>
		/// Asked again on every read, so the answer follows the viewer's current offset rather than
		/// the offset when this object was created.
		/// </summary>
		internal bool IsScrollStopped { get { return runner.IsScrollStopped(this); } }
		public OfficeScrollInfo(SchedulerScrollViewer viewer, Direction direction, double offset, IOfficeScrollRunner runner) {
			Guard.ArgumentNotNull(viewer, "viewer");
			this.viewer = viewer;
			this.direction = direction;
			this.offset = offset;
			this.runner = runner;
		}
		public void Apply() {
			runner.Run(this);
		}
	}
}
