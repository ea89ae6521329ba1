/*
 * Month view layout context for drag and resize. It uses the drag-resize data helper, lays out
 * every cell container that is not empty instead of only dirty ones, and leaves container states
 * unchanged afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Internal {
	internal class MonthViewDragResizeLayoutContext : MonthViewLayoutContext {
		public MonthViewDragResizeLayoutContext(MonthView view) : base(view) {
		}
		protected override LayoutContextDataHelper CreateDataHelper() {
			return new DragResizeLayoutContextDataHelper(this);
		}
		/// <summary>
		/// No container list is stored here, and ApplyLayoutContextProcessed changes no container
		/// state.
		/// </summary>
		protected override IEnumerable<IntervalResourcePair> NewViewBasedIntervalResources {
			get { return View.VisualData.AllCellContainers.Where(c => c.State != ContainerState.Empty).SelectMany(c => c.IntervalResources); }
		}
		protected override void ApplyLayoutContextProcessed() {
		}
	}
}
