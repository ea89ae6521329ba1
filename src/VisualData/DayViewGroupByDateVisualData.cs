/*
 * Builds the day view's cells grouped by date. For each visible interval it adds one date header,
 * and within it one cell container per visible resource, plus one all-day container per resource
 * when the all-day area is shown. Each rebuild disposes the previous containers and clears the
 * shared header collection in place. It then swaps in new container lists, so bindings see one
 * change per list. Its static helpers for base dates, all-day intervals, header texts, resource
 * index clamping and disposal are also used by the group-by-resource, month and timeline classes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.VisualData {
	public class DayViewGroupByDateVisualData : DayViewVisualDataBase {
		IList<DayCellContainerViewModel> cellContainers = new List<DayCellContainerViewModel>();
		IList<AllDayCellContainerViewModel> allDayCellContainers = new List<AllDayCellContainerViewModel>();
		public DayViewGroupByDateVisualData(IDayView view)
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
			// Disposes the old containers before the new ones replace them.
			DisposeContainers(CellContainers, AllDayCellContainers);
			// The collection is cast and cleared rather than replaced, so DateHeaders must be an
			// ObservableCollection, and listeners keep the same instance.
			ObservableCollection<DateHeaderViewModel> headers = (ObservableCollection<DateHeaderViewModel>)DateHeaders;
			headers.Clear();
			// A null resource list yields no cells, but the headers are still made.
			IList<ResourceItem> resources = View.VisibleResources ?? new ResourceItem[0];
			List<DayCellContainerViewModel> cells = new List<DayCellContainerViewModel>();
			List<AllDayCellContainerViewModel> allDayCells = new List<AllDayCellContainerViewModel>();
			foreach(TimeInterval interval in View.ActualVisibleIntervals) {
				DateTime date = GetBaseDate(View, interval);
				// Date headers here belong to no resource, hence the empty resource item.
				headers.Add(new DateHeaderViewModel(new TimeInterval(date, TimeSpan.FromDays(1)), ResourceItemEmpty.Resource, GetDateHeaderTexts(date)));
				foreach(ResourceItem resource in resources) {
					cells.Add(new DayCellContainerViewModel(this, interval.Clone(true), resource) { BaseDate = date });
					if(View.ShowAllDayArea)
						allDayCells.Add(new AllDayCellContainerGroupByDateViewModel(View, CreateAllDayInterval(date, date.AddDays(1)), resource));
				}
			}
			CellContainers = cells;
			AllDayCellContainers = allDayCells;
		}
		public override void SetFirstVisibleResourceIndex() {
			// Clamps the view's stored index before it becomes the horizontal scroll offset.
			HorizontalScrollOffset = CoerceFirstVisibleResourceIndex(View, ResourcesCount, View.FirstVisibleResourceIndex);
		}
		protected override void UpdateFirstVisibleResourceIndex() {
			// Goes the other way: a change of scroll offset is written back as the view's first
			// visible resource index.
			View.SetFirstVisibleResourceIndex(HorizontalScrollOffset);
		}
		internal static DateTime GetBaseDate(IDayView view, TimeInterval interval) {
			// Takes the date only after removing the visible time's start. This way it names the
			// day whose visible time the interval covers, even when that start offset puts the
			// interval in another calendar day.
			return (interval.Start - view.ActualVisibleTime.Start).Date;
		}
		internal static TimeInterval CreateAllDayInterval(DateTime start, DateTime end) {
			TimeInterval result = new TimeInterval(start, end);
			result.AllDay = true;
			return result;
		}
		internal static IEnumerable<string> GetDateHeaderTexts(DateTime date) {
			CultureInfo culture = CultureInfo.CurrentCulture;
			// Returns five texts in the current culture, shortening from the full weekday and
			// month name down to the bare day number.
			return new string[] { "dddd, MMMM d", "dddd, MMM d", "ddd, MMM d", "ddd d", "%d" }.Select(format => date.ToString(format, culture)).ToList();
		}
		internal static double CoerceFirstVisibleResourceIndex(IViewBase view, double resourcesCount, double index) {
			// A per-page of 0 means all resources fit. With 10 resources, 4 per page and an index
			// of 8, the result is 6. A per-page of 0 always gives 0.
			double perPage = view.ResourcesPerPage > 0 ? view.ResourcesPerPage : resourcesCount;
			return Math.Max(0, Math.Min(index, resourcesCount - perPage));
		}
		internal static void DisposeContainers(IEnumerable<DayCellContainerViewModel> cells, IEnumerable<AllDayCellContainerViewModel> allDayCells) {
			foreach(DayCellContainerViewModel container in cells)
				container.Dispose();
			foreach(AllDayCellContainerViewModel container in allDayCells)
				container.Dispose();
		}
	}
}
