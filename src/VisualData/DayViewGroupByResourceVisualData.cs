/*
 * Builds the day view's cells grouped by resource. For each visible resource it adds a date header
 * and a cell container per visible interval, plus one all-day container spanning all the intervals
 * when the all-day area is shown. It reuses the group-by-date class's static helpers, so base
 * dates, header texts, disposal and resource index clamping match between the two groupings.
 * Scroll offsets map to the first visible resource in the same way.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.VisualData {
	public class DayViewGroupByResourceVisualData : DayViewVisualDataBase {
		IList<DayCellContainerViewModel> cellContainers = new List<DayCellContainerViewModel>();
		IList<AllDayCellContainerViewModel> allDayCellContainers = new List<AllDayCellContainerViewModel>();
		public DayViewGroupByResourceVisualData(IDayView view)
			: base(view) {
		}
		public IList<DayCellContainerViewModel> CellContainers { get { return cellContainers; } private set { SetProperty(ref cellContainers, value, "CellContainers"); } }
		public IList<AllDayCellContainerViewModel> AllDayCellContainers { get { return allDayCellContainers; } private set { SetProperty(ref allDayCellContainers, value, "AllDayCellContainers"); } }
		protected override IEnumerable<DayCellContainerViewModel> GetCellContainers() {
			return CellContainers;
		}
		protected override IEnumerable<AllDayCellContainerViewModel> GetAllDayCellContainers() {
			return AllDayCellContainers;
		}
		protected override int GetDayCount() {
			return View.ActualVisibleIntervals.Count;
		}
		protected override void CreateCellContainersCore() {
			DayViewGroupByDateVisualData.DisposeContainers(CellContainers, AllDayCellContainers);
			ObservableCollection<DateHeaderViewModel> headers = (ObservableCollection<DateHeaderViewModel>)DateHeaders;
			headers.Clear();
			IList<TimeInterval> intervals = View.ActualVisibleIntervals;
			// An empty or null resource list yields no headers and no cells.
			IList<ResourceItem> resources = View.VisibleResources ?? new ResourceItem[0];
			List<DayCellContainerViewModel> cells = new List<DayCellContainerViewModel>();
			List<AllDayCellContainerViewModel> allDayCells = new List<AllDayCellContainerViewModel>();
			foreach(ResourceItem resource in resources) {
				foreach(TimeInterval interval in intervals) {
					DateTime date = DayViewGroupByDateVisualData.GetBaseDate(View, interval);
					// Unlike grouping by date, the headers repeat for every resource and carry it.
					// With 3 resources and 2 days there are 6 headers and 6 cells.
					headers.Add(new DateHeaderViewModel(new TimeInterval(date, TimeSpan.FromDays(1)), resource, DayViewGroupByDateVisualData.GetDateHeaderTexts(date)));
					cells.Add(new DayCellContainerViewModel(this, interval.Clone(true), resource) { BaseDate = date });
				}
				// Skipped when there are no intervals, since the first and last intervals are
				// indexed below.
				if(View.ShowAllDayArea && intervals.Count != 0) {
					DateTime start = DayViewGroupByDateVisualData.GetBaseDate(View, intervals[0]);
					// The span runs from the first day's date to the day after the last day. Days
					// 5 to 7 give the 5th up to the 8th.
					DateTime end = DayViewGroupByDateVisualData.GetBaseDate(View, intervals[intervals.Count - 1]).AddDays(1);
					allDayCells.Add(new AllDayCellContainerGroupByResourceViewModel(View, DayViewGroupByDateVisualData.CreateAllDayInterval(start, end), resource, intervals));
				}
			}
			CellContainers = cells;
			AllDayCellContainers = allDayCells;
		}
		public override void SetFirstVisibleResourceIndex() {
			HorizontalScrollOffset = DayViewGroupByDateVisualData.CoerceFirstVisibleResourceIndex(View, ResourcesCount, View.FirstVisibleResourceIndex);
		}
		protected override void UpdateFirstVisibleResourceIndex() {
			View.SetFirstVisibleResourceIndex(HorizontalScrollOffset);
		}
	}
}
