/*
 * Lays out a scheduler as a grid of whole weeks whose number is WeekCount.
 * CalculateVisibleInterval rounds a start date to its week and spans 7 × WeekCount days. It also
 * keeps a much wider viewInterval, a year either side, for scrolling; that interval is
 * week-aligned, clipped to the scheduler's limit interval and padded back to at least WeekCount
 * weeks. Zooming changes WeekCount, whose change handler rebuilds the intervals.
 * UpdateVisibleIntervals writes WeekCount under a shared locker so that handler stays idle. With
 * ShowWorkDaysOnly set, selections are snapped to work-day cells.
 */
using DevExpress.Xpf.Core;
using System;
using System.Windows;
using System.Linq;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Scheduling.Native;
using DevExpress.Xpf.Scheduling.VisualData;
using System.Windows.Controls;
using DevExpress.Xpf.Scheduling.Visual;
using System.Collections.Generic;
using DevExpress.Mvvm.UI.Native;
using DevExpress.XtraScheduler.Native;
using System.Linq.Expressions;
using DevExpress.Mvvm;
using System.Windows.Threading;
using DevExpress.Schedule;

namespace DevExpress.Xpf.Scheduling {
	[StyleTypedProperty(Property = "AppointmentStyle", StyleTargetType = typeof(MonthAppointmentControl))]
	[StyleTypedProperty(Property = "CellStyle", StyleTargetType = typeof(MonthCellControl))]
	public class MonthView : ViewBase, IMonthView {
		#region Root DPs
		public static readonly DependencyProperty AppointmentContentTemplateProperty;
		public static readonly DependencyProperty AppointmentContentTemplateSelectorProperty;
		public static readonly DependencyProperty AppointmentMinHeightProperty;
		public static readonly DependencyProperty AppointmentStyleProperty;
		public static readonly DependencyProperty CellContentTemplateProperty;
		public static readonly DependencyProperty CellContentTemplateSelectorProperty;
		public static readonly DependencyProperty CellStyleProperty;
		public static readonly DependencyProperty IsDeferredVerticalScrollingEnabledProperty;
		public static readonly DependencyProperty IsVerticalScrollSnappingEnabledProperty;
		public static readonly DependencyProperty StretchAppointmentsProperty;
		public static readonly DependencyProperty WeekCountProperty;
		public static readonly DependencyProperty ShowWorkDaysOnlyProperty;
		#endregion
		/// <summary>
		/// Registers the dependency properties and their defaults: 4 weeks, 20 for appointment
		/// minimum height, and snapping and deferred scrolling on. A WeekCount change goes through
		/// OnWeekCountChanged. StretchAppointments and ShowWorkDaysOnly re-apply the view. The
		/// styles and templates have no callback.
		/// </summary>
		static MonthView() {
			DependencyPropertyRegistrator<MonthView>.New()
				.OverrideDefaultStyleKey()
				.Register(d => d.WeekCount, out WeekCountProperty, 4, (d, oldValue, newValue) => d.OnWeekCountChanged(oldValue, newValue))
				.Register(d => d.AppointmentMinHeight, out AppointmentMinHeightProperty, 20d)
				.Register(d => d.StretchAppointments, out StretchAppointmentsProperty, false, d => d.QueueOrRunApplyChanges(SchedulerChangeType.ActiveViewChanged))
				.Register(d => d.IsVerticalScrollSnappingEnabled, out IsVerticalScrollSnappingEnabledProperty, true)
				.Register(d => d.IsDeferredVerticalScrollingEnabled, out IsDeferredVerticalScrollingEnabledProperty, true)
				.Register(d => d.CellStyle, out CellStyleProperty, null)
				.Register(d => d.CellContentTemplate, out CellContentTemplateProperty, null)
				.Register(d => d.CellContentTemplateSelector, out CellContentTemplateSelectorProperty, null)
				.Register(d => d.AppointmentStyle, out AppointmentStyleProperty, null)
				.Register(d => d.AppointmentContentTemplate, out AppointmentContentTemplateProperty, null)
				.Register(d => d.AppointmentContentTemplateSelector, out AppointmentContentTemplateSelectorProperty, null)
				.Register(d => d.ShowWorkDaysOnly, out ShowWorkDaysOnlyProperty, false, d => d.ShowWorkDaysOnlyChanged())
				;
		}
		#region Root Properties
		public int WeekCount {
			get { return (int)GetValue(WeekCountProperty); }
			set { SetValue(WeekCountProperty, value); }
		}
		public double AppointmentMinHeight {
			get { return (double)GetValue(AppointmentMinHeightProperty); }
			set { SetValue(AppointmentMinHeightProperty, value); }
		}
		public bool StretchAppointments {
			get { return (bool)GetValue(StretchAppointmentsProperty); }
			set { SetValue(StretchAppointmentsProperty, value); }
		}
		public bool IsVerticalScrollSnappingEnabled {
			get { return (bool)GetValue(IsVerticalScrollSnappingEnabledProperty); }
			set { SetValue(IsVerticalScrollSnappingEnabledProperty, value); }
		}
		public bool IsDeferredVerticalScrollingEnabled {
			get { return (bool)GetValue(IsDeferredVerticalScrollingEnabledProperty); }
			set { SetValue(IsDeferredVerticalScrollingEnabledProperty, value); }
		}
		public Style CellStyle {
			get { return (Style)GetValue(CellStyleProperty); }
			set { SetValue(CellStyleProperty, value); }
		}
		public DataTemplate CellContentTemplate {
			get { return (DataTemplate)GetValue(CellContentTemplateProperty); }
			set { SetValue(CellContentTemplateProperty, value); }
		}
		public DataTemplateSelector CellContentTemplateSelector {
			get { return (DataTemplateSelector)GetValue(CellContentTemplateSelectorProperty); }
			set { SetValue(CellContentTemplateSelectorProperty, value); }
		}
		public Style AppointmentStyle {
			get { return (Style)GetValue(AppointmentStyleProperty); }
			set { SetValue(AppointmentStyleProperty, value); }
		}
		public DataTemplate AppointmentContentTemplate {
			get { return (DataTemplate)GetValue(AppointmentContentTemplateProperty); }
			set { SetValue(AppointmentContentTemplateProperty, value); }
		}
		public DataTemplateSelector AppointmentContentTemplateSelector {
			get { return (DataTemplateSelector)GetValue(AppointmentContentTemplateSelectorProperty); }
			set { SetValue(AppointmentContentTemplateSelectorProperty, value); }
		}
		public bool ShowWorkDaysOnly {
			get { return (bool)GetValue(ShowWorkDaysOnlyProperty); }
			set { SetValue(ShowWorkDaysOnlyProperty, value); }
		}
		#endregion
		/// <summary>
		/// Wide scroll range shared by the internal property and the IMonthView property, so a
		/// write through either one changes the same value. UpdateViewInterval,
		/// ApplyLimitIntervalToViewInterval and ExtentBoundary all rewrite it.
		/// </summary>
		DateTimeRange viewInterval;
		internal DateTimeRange ViewInterval {
			get { return viewInterval; }
			set { viewInterval = value; }
		}
		DateTimeRange IMonthView.ViewInterval {
			get { return viewInterval; }
			set { viewInterval = value; }
		}
		/// <summary>
		/// Assigned together with the base VisualData in RecreateVisualData and null before that,
		/// which is why UpdateViewInterval checks it before setting ShouldScrollToStart.
		/// </summary>
		private VisualData.MonthViewVisualData MonthViewVisualData {
			get;
			set;
		}
		/// <summary>
		/// Always reads the scheduler's own visible intervals, or null when detached; assignments
		/// are ignored.
		/// </summary>
		protected internal override TimeIntervalCollection InnerActualVisibleIntervals {
			get {
				if (Scheduler == null)
					return null;
				return Scheduler.InnerVisibleIntervals;
			}
			set { }
		}
		/// <summary>
		/// Moves forward by the whole-day length of the current visible interval, 28 days for 4
		/// weeks, and drops the time of day before shifting start and cell selection.
		/// </summary>
		public override void NavigateForward() {
			DateTime date = Scheduler.Start;
			date = date.Add(TimeSpan.FromDays(Scheduler.InnerVisibleIntervals.Interval.InnerDuration.Days)).Date;
			Scheduler.ShiftStartAndCellSelection(date);
		}
		/// <summary>
		/// Mirror of NavigateForward: subtracts the same whole-day length.
		/// </summary>
		public override void NavigateBackward() {
			DateTime date = Scheduler.Start;
			date = date.Add(-TimeSpan.FromDays(Scheduler.InnerVisibleIntervals.Interval.InnerDuration.Days)).Date;
			Scheduler.ShiftStartAndCellSelection(date);
		}
		/// <summary>
		/// Widens a range to whole days: the start is truncated to midnight and floored on the day
		/// scale, and the end is ceiled on the same scale.
		/// </summary>
		public override DateTimeRange RoundSelectedInterval(DateTimeRange interval) {
			DateTime start = interval.Start.Date;
			ITimeScale scale = GetBaseTimeScale();
			start = scale.Floor(start);
			DateTime end = scale.Ceil(interval.End);
			return new DateTimeRange(start, end);
		}
		/// <summary>
		/// Each zoom step removes one week, never going below 1 because of CanZoomIn; ZoomOut adds
		/// one week with no upper bound here.
		/// </summary>
		public override void ZoomIn() {
			if (!CanZoomIn())
				return;
			WeekCount--;
		}
		protected internal override bool CanZoomIn() {
			return WeekCount > 1;
		}
		public override void ZoomOut() {
			WeekCount++;
		}
		protected internal override bool CanZoomOut() {
			return true;
		}
		/// <summary>
		/// Pages the resources so the index falls in [FirstVisibleResourceIndex,
		/// FirstVisibleResourceIndex + ResourcesPerPage). For example, first 2, page 3 and index 6
		/// gives a first index of 4, which shows 4, 5 and 6.
		/// </summary>
		public override void EnsureResourceVisible(ResourceItem resource) {
			int index = VisibleResources.IndexOf(resource);
			if (FirstVisibleResourceIndex > index)
				FirstVisibleResourceIndex = index;
			else if (FirstVisibleResourceIndex + ResourcesPerPage <= index)
				FirstVisibleResourceIndex = index - ResourcesPerPage + 1;
		}
		/// <summary>
		/// Appointment selection is cleared first. Any grouping other than by date, including none,
		/// uses the resource-oriented selection manager. When the selection is being extended, the
		/// move runs while holding the lock from LockSelectionIntersectionWithVisibleInterval.
		/// </summary>
		internal override void MoveSelection(SelectionAction direction, bool continueSelection) {
			Scheduler.AppointmentSelectionController.ClearSelection();
			MonthViewViewSelectionManager selectionManager = null;
			if (Scheduler.ActualGroupType != SchedulerGroupType.Date)
				selectionManager = new MonthViewGroupByResourceSelectionManager(Scheduler, this);
			else
				selectionManager = new MonthViewGroupByDateSelectionManager(Scheduler, this);
			if (continueSelection)
				using (LockSelectionIntersectionWithVisibleInterval())
					selectionManager.MoveSelection(direction, continueSelection);
			else
				selectionManager.MoveSelection(direction, continueSelection);
		}
		internal override ILayoutContext CreateDragResizeLayoutContext() {
			return new MonthViewDragResizeLayoutContext(this);
		}
		/// <summary>
		/// Only when the appointment does not overlap the visible interval, excluding touching
		/// bounds, the scheduler start jumps to the week start containing the appointment's start.
		/// </summary>
		internal override void MakeAppointmentVisible(AppointmentItem appointment) {
			if (!InnerActualVisibleIntervals.Interval.IntersectsWithExcludingBoundsEx(appointment.Interval)) {
				DateTime date = DateTimeHelper.GetStartOfWeekUI(appointment.Start, Scheduler.FirstDayOfWeek);
				Scheduler.Start = date;
			}
		}
		/// <summary>
		/// Visual data is rebuilt only while attached to a scheduler, and the typed reference is
		/// kept in step with the base one.
		/// </summary>
		internal override void RecreateVisualData() {
			if (Scheduler == null)
				return;
			VisualData = MonthViewVisualData = new MonthViewVisualData(this);
		}
		internal override LayoutContextBase CreateLayoutContext() {
			return new MonthViewLayoutContext(this);
		}
		/// <summary>
		/// The day scale drives rounding, default selection and work-day snapping throughout this
		/// view.
		/// </summary>
		internal override ITimeScale GetBaseTimeScale() {
			return new TimeScaleDay();
		}
		internal override AppointmentDragCalculatorBase CreateDragCalculator() {
			// The calculator handles resources whenever the scheduler is grouped in any way.
			DragViewModelResourceCalculatorBase calculator = DragViewModelResourceCalculatorFactory.GetCalculator(Scheduler.ActualGroupType != SchedulerGroupType.None, Scheduler.KeepResourceDistanceOnAppointmentDrag);
			return new MonthViewAppointmentDragCalculator(calculator);
		}
		internal override AppointmentResizeCalculatorBase CreateResizeCalculator() {
			return new MonthViewAppointmentResizeCalculator();
		}
		/// <summary>
		/// Tests the weekday against the scheduler's WorkDays, using a fresh checker on each call.
		/// </summary>
		internal bool IsWorkDay(DateTime dateTime) {
			WeekDaysWorkDay workDay = new WeekDaysWorkDay(Scheduler.WorkDays);
			return workDay.CheckDate(dateTime) == DateCheckResult.Workday;
		}
		internal override ILimitIntervalCalculator CreateLimitIntervalCalculator() {
			return new MonthLimitIntervalCalculator(this);
		}
		/// <summary>
		/// Builds one interval from the first day spanning days.Count days, so 14 days give a
		/// 14-day interval; an empty list gives an empty collection.
		/// </summary>
		protected internal override TimeIntervalCollection CalculateVisibleInterval(IList<DateTime> days, DateTime start) {
			WeekIntervalCollection visibleInterval = new WeekIntervalCollection();
			visibleInterval.FirstDayOfWeek = Scheduler.FirstDayOfWeek;
			if (days.Count > 0)
				visibleInterval.Add(new TimeInterval(days.First(), TimeSpan.FromDays(days.Count)));
			return visibleInterval;
		}
		/// <summary>
		/// Sets Start and WeekCount from the computed collection. WeekCount is written under
		/// weekCountChangedLocker, so OnWeekCountChanged skips its own rebuild; if the locker is
		/// already held, WeekCount is left unchanged. UpdateVisibleIntervalsOnly then runs once at
		/// the end in every case.
		/// </summary>
		protected internal override void UpdateVisibleIntervals(IList<DateTime> days) {
			if (days.Count > 0) {
				TimeIntervalCollection visibleIntervals = CalculateVisibleInterval(days, days.First());
				Scheduler.Start = visibleIntervals.Start;
				weekCountChangedLocker.DoLockedActionIfNotLocked(() =>
					WeekCount = visibleIntervals.Count
				);
			}
			UpdateVisibleIntervalsOnly();
		}
		/// <summary>
		/// Default selection is the single day cell containing the start of the visible range.
		/// </summary>
		protected override DateTimeRange CreateDefaultSelectedInterval() {
			DateTime start = GetVisibleRange().Start;
			ITimeScale scale = GetBaseTimeScale();
			bool visible;
			return scale.GetTimeRange(start, out visible);
		}
		/// <summary>
		/// Shared by OnWeekCountChanged and UpdateVisibleIntervals so neither re-enters the other.
		/// </summary>
		readonly Locker weekCountChangedLocker = new Locker();
		/// <summary>
		/// With ShowWorkDaysOnly, the visible range is first narrowed to its first and last
		/// work-day cells, and kept unnarrowed if that collapses it. The intersection is then
		/// snapped: a non-work start moves forward and a non-work end moves back. If they cross, as
		/// with a selection lying only on non-work days, one day cell from the snapped start is
		/// returned instead.
		/// </summary>
		protected override DateTimeRange IntersectWithVisibleIntervalsCore(DateTimeRange selection) {
			DateTimeRange visibleTimeRange = GetVisibleRange();
			if (ShowWorkDaysOnly && !visibleTimeRange.IsEmpty) {
				ITimeScale scale = GetBaseTimeScale();
				DateTime visibleRangeStart = scale.GetNextTimeRange(visibleTimeRange.Start, cellInterval => IsWorkDay(cellInterval.Start)).Start;
				DateTime visibleRangeEnd = scale.GetPrevTimeRange(visibleTimeRange.End, cellInterval => IsWorkDay(cellInterval.Start)).End;
				if (visibleRangeStart < visibleRangeEnd)
					visibleTimeRange = new DateTimeRange(visibleRangeStart, visibleRangeEnd);
			}
			DateTimeRange intersection = visibleTimeRange.Intersect(selection);
			if (ShowWorkDaysOnly && !intersection.IsEmpty) {
				ITimeScale scale = GetBaseTimeScale();
				DateTime intersectionStart = IsWorkDay(intersection.Start) ? intersection.Start : scale.GetNextTimeRange(intersection.Start, cellInterval => IsWorkDay(cellInterval.Start)).Start;
				DateTime intersectionEnd = IsWorkDay(intersection.End) ? intersection.End : scale.GetPrevTimeRange(intersection.End, cellInterval => IsWorkDay(cellInterval.Start)).End;
				if (intersectionStart < intersectionEnd)
					return new DateTimeRange(intersectionStart, intersectionEnd);
				return new DateTimeRange(intersectionStart, scale.GetNextTimeRange(intersectionStart).Start);
			}
			return intersection;
		}
		/// <summary>
		/// The week collection follows the scheduler's FirstDayOfWeek.
		/// </summary>
		protected override TimeIntervalCollection CreateInnerVisibleIntervals() {
			return new WeekIntervalCollection() { FirstDayOfWeek = Scheduler.FirstDayOfWeek };
		}
		/// <summary>
		/// The start is rounded by the week collection, and the end is 7 × WeekCount days later, so
		/// 4 weeks span 28 days. The wide viewInterval is then updated and, when a limit exists,
		/// clipped and padded.
		/// </summary>
		protected internal override TimeIntervalCollection CalculateVisibleInterval(DateTime start) {
			WeekIntervalCollection visibleInterval = (WeekIntervalCollection)CreateInnerVisibleIntervals();
			visibleInterval.FirstDayOfWeek = Scheduler.FirstDayOfWeek;
			DateTime viewStart = visibleInterval.RoundToStart(new TimeInterval(start, TimeSpan.Zero));
			DateTime viewEnd = viewStart.AddDays(7 * WeekCount);
			visibleInterval.Add(new TimeInterval(viewStart, viewEnd));
			UpdateViewInterval(viewStart, viewEnd);
			if (!viewInterval.IsEmpty && Scheduler.HasLimitInterval)
				ApplyLimitIntervalToViewInterval(CreateWeekRoundedLimitInterval(viewEnd));
			return visibleInterval;
		}
		internal DateTimeRange CreateTodayRange(DateTime date) {
			DateTime todayStart = date.Date;
			return new DateTimeRange(todayStart, todayStart.AddDays(1));
		}
		/// <summary>
		/// Start is returned unchanged, and the selected range is the whole calendar day containing
		/// it.
		/// </summary>
		internal override DateTime GetValidTodayStart(DateTime start, out DateTimeRange selectedRange) {
			selectedRange = CreateTodayRange(start.Date);
			return start;
		}
		/// <summary>
		/// The wide interval is rebuilt only when it is empty or the new visible range leaves it,
		/// and the visual data is then told to scroll to start. Afterwards both ends shift by the
		/// enum difference so the start lands on FirstDayOfWeek. For example, a Monday first day
		/// and a Sunday start give +1 day, while a Sunday first day and a Saturday start give −6
		/// days.
		/// </summary>
		void UpdateViewInterval(DateTime viewStart, DateTime viewEnd) {
			DayOfWeek firstViewColumnDayOfWeek = Scheduler.FirstDayOfWeek;
			if (viewInterval.IsEmpty || viewStart < viewInterval.Start || viewEnd > viewInterval.End) {
				viewInterval = CalculateTotalViewInterval(viewStart, viewEnd);
				if (MonthViewVisualData != null)
					MonthViewVisualData.ShouldScrollToStart = true;
			}
			if (!viewInterval.IsEmpty) {
				if (viewInterval.Start.DayOfWeek != firstViewColumnDayOfWeek) {
					int daysToShiftViewIntervalStartDate = firstViewColumnDayOfWeek - viewInterval.Start.DayOfWeek;
					viewInterval = new DateTimeRange(viewInterval.Start.AddDays(daysToShiftViewIntervalStartDate), viewInterval.End.AddDays(daysToShiftViewIntervalStartDate));
				}
			}
		}
		/// <summary>
		/// The limit is rounded to whole weeks. When the visible end lies past it, the end is
		/// stretched to viewEnd so the current weeks are not cut off.
		/// </summary>
		DateTimeRange CreateWeekRoundedLimitInterval(DateTime viewEnd) {
			DateTimeRange weekRoundedLimitInterval = WeekRoundedRangeCalculator.CreateRange(Scheduler.LimitInterval, Scheduler.FirstDayOfWeek);
			if (viewEnd > weekRoundedLimitInterval.End)
				return new DateTimeRange(weekRoundedLimitInterval.Start, viewEnd);
			return weekRoundedLimitInterval;
		}
		/// <summary>
		/// The range is clipped to the limit, then padded at the end so at least WeekCount weeks
		/// remain.
		/// </summary>
		void ApplyLimitIntervalToViewInterval(DateTimeRange weekRoundedLimitInterval) {
			viewInterval = viewInterval.Intersect(weekRoundedLimitInterval);
			// This counts whole weeks in the interval. A 20-day interval gives
			// 20 / 7 = 2 weeks.
			int weeksInViewInterval = viewInterval.GetDuration().Days / 7;
			// For example, with WeekCount 4 and 2 whole weeks left, (4 − 2) × 7 = 14 days are
			// added, so 20 days become 34.
			if (weeksInViewInterval < WeekCount) {
				int missingDays = (WeekCount - weeksInViewInterval) * 7;
				viewInterval = new DateTimeRange(viewInterval.Start, viewInterval.End.AddDays(missingDays));
			}
		}
		/// <summary>
		/// Skipped while UpdateVisibleIntervals holds the locker; otherwise the intervals are
		/// rebuilt and a visible-intervals change is applied.
		/// </summary>
		void OnWeekCountChanged(int oldValue, int newValue) {
			weekCountChangedLocker.DoLockedActionIfNotLocked(() => {
				UpdateVisibleIntervalsOnly();
				QueueOrRunApplyChanges(SchedulerChangeType.VisibleIntervalsChanged);
			});
		}
		/// <summary>
		/// The intervals are recomputed before the view change is applied, so the work-day snapping
		/// sees fresh ranges.
		/// </summary>
		void ShowWorkDaysOnlyChanged() {
			Update(UpdateActions.UpdateIntervals);
			QueueOrRunApplyChanges(SchedulerChangeType.ActiveViewChanged);
		}
		/// <summary>
		/// With no limit the start shifts directly. With a limit but no scheduler calculator, a
		/// local MonthLimitIntervalCalculator coerces the start and builds the matching selection.
		/// When the scheduler has its own calculator, nothing happens here.
		/// </summary>
		void IMonthView.UpdateStartOnScroll(DateTime start) {
			if (!Scheduler.HasLimitInterval)
				Scheduler.ShiftStartAndCellSelectionCore(start);
			else if (Scheduler.LimitIntervalCalculator == null) {
				MonthLimitIntervalCalculator calculator = new MonthLimitIntervalCalculator(this);
				DateTime coercedStart = calculator.CoerceStart(start);
				Scheduler.UpdateStartAndCellSelection(coercedStart, calculator.CreateShiftedSelectedRange(coercedStart));
			}
		}
		/// <summary>
		/// Batched with selection intersection locked. The wide interval is recomputed around the
		/// week containing start, then clipped and padded by the limit, and the visible-intervals
		/// change is applied directly.
		/// </summary>
		void IMonthView.ExtentBoundary(DateTime start) {
			Scheduler.ActionQueue.Batch(() => {
				using (LockSelectionIntersectionWithVisibleInterval()) {
					DateTime viewStart = DateTimeHelper.GetStartOfWeekUI(start.Date, Scheduler.FirstDayOfWeek, false);
					DateTime viewEnd = viewStart.AddDays(7 * WeekCount);
					viewInterval = CalculateTotalViewInterval(viewStart, viewEnd);
					ApplyLimitIntervalToViewInterval(CreateWeekRoundedLimitInterval(viewEnd));
					Scheduler.ApplyChangesCore(SchedulerChangeType.VisibleIntervalsChanged);
				}
			});
		}
		/// <summary>
		/// Reaches one year before viewStart and one year after viewEnd, each rounded to the start
		/// of its week.
		/// </summary>
		DateTimeRange CalculateTotalViewInterval(DateTime viewStart, DateTime viewEnd) {
			return new DateTimeRange(DateTimeHelper.GetStartOfWeekUI(viewStart.AddYears(-1), Scheduler.FirstDayOfWeek), DateTimeHelper.GetStartOfWeekUI(viewEnd.AddYears(1), Scheduler.FirstDayOfWeek));
		}
		bool IMonthView.IsWorkDay(DateTime dateTime) {
			return IsWorkDay(dateTime);
		}
		/// <summary>
		/// Does nothing without a DayView. Otherwise, in one batch, it activates that view, moves
		/// the start to the date and sets the first visible resource on whatever ActiveView is
		/// afterwards.
		/// </summary>
		void IMonthView.SwitchTo(DateTime date, ResourceItem resource) {
			Scheduler.ActionQueue.Batch(() => {
				DayView dayView = Scheduler.Views.FirstOrDefault(x => x is DayView) as DayView;
				if (dayView == null) return;
				dayView.IsActive = true;
				Scheduler.Start = date;
				Scheduler.ActiveView.FirstVisibleResourceIndex = VisibleResources.IndexOf(resource);
			});
		}
		/// <summary>
		/// Returns the configured GroupType, whereas selection and dragging above use
		/// ActualGroupType.
		/// </summary>
		SchedulerGroupType IMonthView.GetGroupType() {
			return Scheduler.GroupType;
		}
	}
}
