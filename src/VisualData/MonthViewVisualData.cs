/*
 * Keeps the month view's week cell containers in step with the view. CreateCellContainers rebuilds
 * them only when the view interval, group type or visible resources differ from the last build,
 * then marks the containers that overlap the visible intervals as dirty and scrolls to the visible
 * start. The vertical scroll offset counts whole weeks from the view interval's start. User
 * scrolling moves the view's start, or asks the view to extend its boundary near either end.
 * ScrollToStart sets the offset under a lock, so its own change is not read as user scrolling. The
 * horizontal offset maps to the first visible resource.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.VisualData {
	public class MonthViewVisualData : ViewVisualData {
		IList<MonthCellContainerViewModel> cellContainers = new List<MonthCellContainerViewModel>();
		/// <summary>
		/// Records what the current containers were built from; these are compared on each call to
		/// skip needless rebuilds.
		/// </summary>
		DateTimeRange builtInterval = DateTimeRange.Empty;
		IList<ResourceItem> builtResources = new ResourceItem[0];
		SchedulerGroupType builtGroupType;
		bool isScrollOffsetLocked;
		public MonthViewVisualData(IMonthView view)
			: base(view) {
		}
		public IList<MonthCellContainerViewModel> CellContainers { get { return cellContainers; } private set { SetProperty(ref cellContainers, value, "CellContainers"); } }
		public bool ShouldScrollToStart { get; set; }
		new IMonthView View { get { return (IMonthView)base.View; } }
		protected override IEnumerable<ICellContainerViewModel> GetAllCellContainers() {
			return CellContainers;
		}
		protected override IEnumerable<INavigationControlViewModel> GetNavigationControlViewModels() {
			return Enumerable.Empty<INavigationControlViewModel>();
		}
		protected override void CreateCellContainers() {
			UpdateResourcesCount();
			DateTimeRange viewInterval = View.ViewInterval;
			// ToList makes a separate list, so the stored snapshot keeps its items even if the
			// view's collection changes later.
			IList<ResourceItem> resources = (View.VisibleResources ?? new ResourceItem[0]).ToList();
			SchedulerGroupType groupType = View.GetGroupType();
			bool rebuild = viewInterval != builtInterval || groupType != builtGroupType || !resources.SequenceEqual(builtResources);
			if(rebuild) {
				foreach(MonthCellContainerViewModel container in CellContainers)
					container.Dispose();
				CellContainers = CreateContainers(viewInterval, resources, groupType);
				builtInterval = viewInterval;
				builtResources = resources;
				builtGroupType = groupType;
			}
			IList<TimeInterval> visibleIntervals = View.VisibleIntervals;
			foreach(MonthCellContainerViewModel container in CellContainers) {
				if(visibleIntervals.Any(x => x.IntersectsWithExcludingBounds(container.Interval)))
					((ICellContainerViewModel)container).State = ContainerState.Dirty;
			}
			// A rebuild always resets the scroll position; otherwise only a pending request does.
			ScrollToStart(rebuild || ShouldScrollToStart);
			UpdateCellSelection();
			SetFirstVisibleResourceIndex();
		}
		IList<MonthCellContainerViewModel> CreateContainers(DateTimeRange viewInterval, IList<ResourceItem> resources, SchedulerGroupType groupType) {
			List<MonthCellContainerViewModel> result = new List<MonthCellContainerViewModel>();
			if(viewInterval.IsEmpty)
				return result;
			List<TimeInterval> weeks = new List<TimeInterval>();
			// Cuts weeks every 7 days from the start, so a 35-day interval gives 5 weeks. A last
			// part shorter than 7 days still gets a full 7-day week.
			for(DateTime start = viewInterval.Start; start < viewInterval.End; start = start.AddDays(7))
				weeks.Add(new TimeInterval(start, TimeSpan.FromDays(7)));
			// Date grouping puts all resources for a week together, and other groupings put all
			// weeks for a resource together. With 2 weeks and resources A and B, that gives A1 B1
			// A2 B2 versus A1 A2 B1 B2.
			if(groupType == SchedulerGroupType.Date) {
				foreach(TimeInterval week in weeks)
					foreach(ResourceItem resource in resources)
						result.Add(new MonthCellContainerViewModel(View, week.Clone(true), resource));
			} else {
				foreach(ResourceItem resource in resources)
					foreach(TimeInterval week in weeks)
						result.Add(new MonthCellContainerViewModel(View, week.Clone(true), resource));
			}
			return result;
		}
		void ScrollToStart(bool force) {
			// The request is cleared first, even when the method returns early.
			ShouldScrollToStart = false;
			IList<TimeInterval> visibleIntervals = View.VisibleIntervals;
			if(visibleIntervals.Count == 0 || View.ViewInterval.IsEmpty)
				return;
			// Counts whole weeks from the view interval's start to the first visible interval, so
			// 16 days gives week 2.
			int startWeek = Math.Max(0, (visibleIntervals[0].Start - View.ViewInterval.Start).Days / 7);
			// An offset inside the start's week already shows the start, so a scroll there is kept.
			if(!force && (int)Math.Floor(VerticalScrollOffset) == startWeek)
				return;
			// The lock keeps OnVerticalScrollOffsetChanged from treating this change as user
			// scrolling. The finally block releases it even if setting the offset throws.
			isScrollOffsetLocked = true;
			try {
				VerticalScrollOffset = startWeek;
			} finally {
				isScrollOffsetLocked = false;
			}
		}
		protected override void OnVerticalScrollOffsetChanged() {
			IList<TimeInterval> visibleIntervals = View.VisibleIntervals;
			DateTimeRange viewInterval = View.ViewInterval;
			if(isScrollOffsetLocked || visibleIntervals.Count == 0 || viewInterval.IsEmpty)
				return;
			// Floors the fractional offset to a week: 3.6 is week 3, which starts 21 days after
			// the view interval's start.
			int weekIndex = Math.Max(0, (int)Math.Floor(VerticalScrollOffset));
			DateTime weekStart = viewInterval.Start.AddDays(7 * weekIndex);
			// A week that already starts the visible range needs nothing.
			if(weekStart == visibleIntervals[0].Start)
				return;
			int totalWeeks = (viewInterval.End - viewInterval.Start).Days / 7;
			int visibleWeeks = (visibleIntervals[visibleIntervals.Count - 1].End - visibleIntervals[0].Start).Days / 7;
			// With 10 weeks in all and 4 visible, week 0 and weeks 5 or later extend the boundary,
			// while weeks 1 to 4 only move the start.
			if(weekIndex < 1 || weekIndex + visibleWeeks >= totalWeeks - 1)
				View.ExtentBoundary(weekStart);
			else
				View.UpdateStartOnScroll(weekStart);
		}
		public override void UpdateMoreButtons(SchedulerControl scheduler) {
			foreach(IMoreButtonsControlViewModel container in CellContainers)
				container.InvalidateMoreButtons();
		}
		public override void SetFirstVisibleResourceIndex() {
			// Clamped with the same helper the day views use.
			HorizontalScrollOffset = DayViewGroupByDateVisualData.CoerceFirstVisibleResourceIndex(View, ResourcesCount, View.FirstVisibleResourceIndex);
		}
		protected override void OnHorizontalScrollOffsetChanged() {
			View.SetFirstVisibleResourceIndex(HorizontalScrollOffset);
		}
	}
}
