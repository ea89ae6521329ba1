/*
 * Builds the timeline view's layout from the view's main time scale: one cell container per
 * visible resource, spanning from the first scale cell's start to the last cell's end, with rows
 * of date headers above. Each rebuild disposes the old containers, passes the current cell width
 * to the new ones, refreshes selection and applies the first visible resource index. Resources run
 * vertically here, so the vertical scroll offset, not the horizontal one, is tied to the first
 * visible resource index. A later change of cell width is pushed to every container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.VisualData {
	public class TimelineViewVisualData : ViewVisualData {
		IList<TimelineCellContainerViewModel> cellContainers = new List<TimelineCellContainerViewModel>();
		IEnumerable<TimelineDateHeaderViewModel> dateHeaders = new TimelineDateHeaderViewModel[0];
		public TimelineViewVisualData(ITimelineView view)
			: base(view) {
		}
		public IList<TimelineCellContainerViewModel> CellContainers { get { return cellContainers; } private set { SetProperty(ref cellContainers, value, "CellContainers"); } }
		public IEnumerable<TimelineDateHeaderViewModel> DateHeaders { get { return dateHeaders; } private set { SetProperty(ref dateHeaders, value, "DateHeaders"); } }
		new ITimelineView View { get { return (ITimelineView)base.View; } }
		// The width stays NaN until the panel measures it; the layout needs a number.
		double ActualCellWidth { get { return double.IsNaN(CellWidth) ? 0 : CellWidth; } }
		protected override IEnumerable<ICellContainerViewModel> GetAllCellContainers() {
			return CellContainers;
		}
		protected override IEnumerable<INavigationControlViewModel> GetNavigationControlViewModels() {
			return CellContainers;
		}
		protected override void CreateCellContainers() {
			UpdateResourcesCount();
			foreach(TimelineCellContainerViewModel container in CellContainers)
				container.Dispose();
			TimeScaleInfo scaleInfo = View.ScaleController.MainScaleInfo;
			// Without main scale info there are no cells, so there are no containers and no
			// headers either.
			IList<TimeScaleIntervalInfo> cells = scaleInfo != null ? scaleInfo.IntervalInfos : new TimeScaleIntervalInfo[0];
			IList<ResourceItem> resources = View.VisibleResources ?? new ResourceItem[0];
			List<TimelineCellContainerViewModel> containers = new List<TimelineCellContainerViewModel>();
			// All resources share one span from the first cell's start to the last cell's end,
			// each getting its own copy.
			if(cells.Count != 0) {
				TimeInterval span = new TimeInterval(cells[0].Start, cells[cells.Count - 1].End);
				foreach(ResourceItem resource in resources)
					containers.Add(new TimelineCellContainerViewModel(View, span.Clone(true), resource, ActualCellWidth));
			}
			CellContainers = containers;
			// Headers are tied to the first visible resource, or to null when there is none.
			DateHeaders = CreateDateHeaders(cells, resources.FirstOrDefault());
			UpdateCellSelection();
			SetFirstVisibleResourceIndex();
		}
		// One header row per enabled scale that shows headers, coarsest on top; a header spans the main cells its range holds.
		IEnumerable<TimelineDateHeaderViewModel> CreateDateHeaders(IList<TimeScaleIntervalInfo> cells, ResourceItem resource) {
			List<TimelineDateHeaderViewModel> result = new List<TimelineDateHeaderViewModel>();
			int row = 0;
			foreach(ITimeScale scale in View.ScaleController.GetSortedAndEnabledScales(true).Where(x => x.ShowHeaders)) {
				TimelineDateHeaderViewModel header = null;
				DateTimeRange range = DateTimeRange.Empty;
				for(int i = 0; i < cells.Count; i++) {
					bool visible;
					// Maps each main cell to the range of this scale that holds the cell's start.
					DateTimeRange cellRange = scale.GetTimeRange(cells[i].Start, out visible);
					// Consecutive cells in the same range widen the current header. With 24 hourly
					// cells under a day scale, this gives one header with a ColumnSpan of 24.
					if(header != null && cellRange == range) {
						header.ColumnSpan++;
						continue;
					}
					range = cellRange;
					header = new TimelineDateHeaderViewModel(range.ToTimeInterval(), resource, scale.GetDisplayTexts(range)) { Row = row, RowSpan = 1, Column = i, ColumnSpan = 1, ColumnsCount = cells.Count };
					result.Add(header);
				}
				// Rows count only the scales that show headers, so the row numbers stay
				// consecutive.
				row++;
			}
			return result;
		}
		protected override void OnCellWidthChanged() {
			// Containers created earlier get the new width, with NaN passed on as 0.
			foreach(TimelineCellContainerViewModel container in CellContainers)
				container.CellWidth = ActualCellWidth;
		}
		public override void UpdateMoreButtons(SchedulerControl scheduler) {
			foreach(IMoreButtonsControlViewModel container in CellContainers)
				container.InvalidateMoreButtons();
		}
		public override void SetFirstVisibleResourceIndex() {
			// Clamped the same way as in the day and month views, but applied to the vertical
			// offset.
			VerticalScrollOffset = DayViewGroupByDateVisualData.CoerceFirstVisibleResourceIndex(View, ResourcesCount, View.FirstVisibleResourceIndex);
		}
		protected override void OnVerticalScrollOffsetChanged() {
			View.SetFirstVisibleResourceIndex(VerticalScrollOffset);
		}
	}
}
