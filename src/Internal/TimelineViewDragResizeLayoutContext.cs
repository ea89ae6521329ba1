/*
 * Timeline layout used during a drag or resize: it uses its own data helper, takes
 * interval-resource pairs from every non-empty cell container instead of only dirty ones, and
 * leaves container states as they are afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Internal {
	internal class TimelineViewDragResizeLayoutContext : TimelineViewLayoutContext {
		public TimelineViewDragResizeLayoutContext(TimelineView view) : base(view) {
		}
		protected override LayoutContextDataHelper CreateDataHelper() {
			return new DragResizeLayoutContextDataHelper(this);
		}
		protected override IEnumerable<IntervalResourcePair> NewViewBasedIntervalResources {
			get { return View.VisualData.AllCellContainers.Where(c => c.State != ContainerState.Empty).SelectMany(c => c.IntervalResources); }
		}
		protected override void ApplyLayoutContextProcessed() {
		}
	}
}
