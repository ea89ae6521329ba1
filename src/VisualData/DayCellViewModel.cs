/*
 * Day-view cell that adds flags for work time and for whether its interval ends on an hour
 * boundary.
 */
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Xpf.Scheduling.VisualData {
	public class DayCellViewModel : CellViewModel { 
		public DayCellViewModel(TimeInterval interval, ResourceItem resource, ResourceBrushSchema brushSchema, bool isWorkTime)
			: base(interval, resource, brushSchema) {
			// Computed once from the interval passed to the constructor; it does not change later.
			IsHourBoundary = DateTimeHelper.IsHourEndBoundary(interval);
			IsWorkTime = isWorkTime;
		}
		public bool IsWorkTime { get; private set; }
		public bool IsHourBoundary { get; private set; }
	}
}
