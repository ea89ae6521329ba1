/*
 * Lays out timeline appointments against the intervals of the view's main time scale. Only dirty
 * containers are laid out: reading NewViewBasedIntervalResources records them, and
 * ApplyLayoutContextProcessed later marks exactly those as processed, so the getter has to run
 * first.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Internal {
	internal class TimelineViewLayoutContext : LayoutContextBase {
		List<ICellContainerViewModel> processedContainers;
		public TimelineViewLayoutContext(TimelineView view) : base(view) {
		}
		IList<TimeScaleIntervalInfo> ScaleIntervals {
			get {
				TimeScaleInfo info = ((TimelineView)View).ScaleController.MainScaleInfo;
				// Before any scale update, or with no enabled scale, there are no intervals and
				// nothing snaps.
				return info != null ? info.IntervalInfos : new TimeScaleIntervalInfo[0];
			}
		}
		protected override IEnumerable<IntervalResourcePair> NewViewBasedIntervalResources {
			get {
				processedContainers = View.VisualData.AllCellContainers.Where(c => c.State == ContainerState.Dirty).ToList();
				return processedContainers.SelectMany(c => c.IntervalResources);
			}
		}
		// Each resource row is one container spanning all cells of the main scale.
		protected override IEnumerable<TimeInterval> SnapAppointmentIntervalToCellContainers(TimeInterval interval) {
			IList<TimeScaleIntervalInfo> intervals = ScaleIntervals;
			if(intervals.Count == 0)
				yield break;
			// One span from the first interval's start to the last one's end; an appointment
			// outside it gets no container.
			TimeInterval span = new TimeInterval(intervals[0].Start, intervals[intervals.Count - 1].End);
			if(span.IntersectsWithExcludingBoundsEx(interval))
				yield return span;
		}
		protected override IEnumerable<TimeInterval> SnapAppointmentIntervalToCells(TimeInterval interval) {
			return ScaleIntervals.Select(x => x.Interval.ToTimeInterval()).Where(x => x.IntersectsWithExcludingBoundsEx(interval)).ToList();
		}
		protected override void ApplyLayoutContextProcessed() {
			processedContainers.ForEach(c => c.State = ContainerState.LayoutContextProcessed);
		}
	}
}
