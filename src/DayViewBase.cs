/*
 * Base class for the scheduler's day-style views. It registers the view's dependency properties
 * and clips the scheduler's visible days to a time-of-day range. It also maps selections, zoom
 * steps and flat column indexes onto that clipped grid. Changes to VisibleTime, ShowWorkTimeOnly
 * or the scheduler's work time all lead to recomputing ActualVisibleTime, whose change handler
 * refreshes intervals and queues an ActiveViewChanged apply. Custom work times live in a per-view
 * cache that is refilled before ActualWorkTime reads its total range. A locker keeps TopRowTime
 * changes from feeding back into visual data while that data is being rebuilt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Utils;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.Visual;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
namespace DevExpress.Xpf.Scheduling {
	[
	StyleTypedPropertyAttribute(Property = "CellStyle", StyleTargetType = typeof(DayCellControl)),
	StyleTypedPropertyAttribute(Property = "TimeRulerCellStyle", StyleTargetType = typeof(TimeRulerCellControl)),
	StyleTypedPropertyAttribute(Property = "AllDayCellStyle", StyleTargetType = typeof(AllDayCellControl)),
	StyleTypedPropertyAttribute(Property = "AppointmentStyle", StyleTargetType = typeof(DayAppointmentControl)),
	StyleTypedPropertyAttribute(Property = "AllDayAppointmentStyle", StyleTargetType = typeof(AllDayAppointmentControl))
	]
	public abstract class DayViewBase : ViewBase, IDayView {
		#region static
		public static readonly DependencyProperty ActualVisibleTimeProperty;
		/// <summary>
		/// Only this class can write ActualVisibleTime, through this key; outside code gets the
		/// read-only ActualVisibleTimeProperty.
		/// </summary>
		static readonly DependencyPropertyKey ActualVisibleTimePropertyKey;
		public static readonly DependencyProperty ShowAllDayAreaProperty;
		public static readonly DependencyProperty ShowTimeIndicatorOverAppointmentProperty;
		public static readonly DependencyProperty ShowWorkTimeOnlyProperty;
		public static readonly DependencyProperty SnapToCellsModeProperty;
		public static readonly DependencyProperty TimeIndicatorVisibilityProperty;
		public static readonly DependencyProperty TimeMarkerVisibilityProperty;
		public static readonly DependencyProperty CellMinHeightProperty;
		public static readonly DependencyProperty AllDayAppointmentMinHeightProperty;
		public static readonly DependencyProperty AppointmentMinHeightProperty;
		public static readonly DependencyProperty AllDaySeparatorSizeProperty;
		/// <summary>
		/// Attached property that holds the items behavior created in OnTimeRulersSourceChanged,
		/// which links TimeRulersSource and TimeRulerTemplate to the TimeRulers collection.
		/// </summary>
		[IgnoreDependencyPropertiesConsistencyChecker]
		#region TimeRulerAttachedBehavior
		protected static readonly DependencyProperty TimeRulerAttachedBehaviorProperty;
		#endregion
		#region DesignTimeRulers
		public static readonly DependencyProperty TimeRulersProperty;
		public static readonly DependencyProperty TimeRulersSourceProperty;
		public static readonly DependencyProperty TimeRulerTemplateProperty;
		#endregion
		#region DesignTimeScales
		public static readonly DependencyProperty TimeScaleProperty;
		public static readonly DependencyProperty TimeScalesProperty;
		public static readonly DependencyProperty TimeRulerSizeProperty;
		#endregion
		#region VisibleTime
		public static readonly DependencyProperty VisibleTimeProperty;
		#endregion
		#region DesignCells
		public static readonly DependencyProperty CellStyleProperty;
		public static readonly DependencyProperty CellContentTemplateProperty;
		public static readonly DependencyProperty CellContentTemplateSelectorProperty;
		#endregion
		#region DesignAllDayCells
		public static readonly DependencyProperty AllDayCellStyleProperty;
		public static readonly DependencyProperty AllDayCellContentTemplateProperty;
		public static readonly DependencyProperty AllDayCellContentTemplateSelectorProperty;
		#endregion
		#region DesignAppointments
		public static readonly DependencyProperty AppointmentStyleProperty;
		public static readonly DependencyProperty AppointmentContentTemplateProperty;
		public static readonly DependencyProperty AppointmentContentTemplateSelectorProperty;
		#endregion
		#region DesignAllDayAppointments
		public static readonly DependencyProperty AllDayAppointmentStyleProperty;
		public static readonly DependencyProperty AllDayAppointmentContentTemplateProperty;
		public static readonly DependencyProperty AllDayAppointmentContentTemplateSelectorProperty;
		#endregion
		#region DesignTimeRulerCell
		public static readonly DependencyProperty TimeRulerCellStyleProperty;
		#endregion
		#region TopRowTime
		public static readonly DependencyProperty TopRowTimeProperty;
		#endregion
		/// <summary>
		/// Registers each property with its default and change hook. ActualVisibleTime and
		/// VisibleTime both default to TimeSpanRange.Day, so a fresh view shows the whole day until
		/// one of them changes.
		/// </summary>
		static DayViewBase() {
			var registrator = DependencyPropertyRegistrator<DayViewBase>.New();
			registrator.RegisterReadOnly(
				x => x.ActualVisibleTime,
				out ActualVisibleTimePropertyKey,
				out ActualVisibleTimeProperty,
				TimeSpanRange.Day,
				(x, oldValue, newValue) => x.OnActualVisibleTimeChanged(oldValue, newValue));
			registrator.Register(
				x => x.ShowAllDayArea,
				out ShowAllDayAreaProperty,
				true,
				(x, oldValue, newValue) => x.OnShowAllDayAreaChanged(oldValue, newValue));
			registrator.Register(
				x => x.ShowTimeIndicatorOverAppointment,
				out ShowTimeIndicatorOverAppointmentProperty,
				false);
			registrator.Register(
				x => x.ShowWorkTimeOnly,
				out ShowWorkTimeOnlyProperty,
				false,
				(x, oldValue, newValue) => x.OnShowWorkTimeOnlyChanged(oldValue, newValue));
			// SnapToCellsMode, CellMinHeight and AppointmentMinHeight have no typed handler; any
			// change just queues an ActiveViewChanged apply so the layout is rebuilt.
			registrator.Register(
				x => x.SnapToCellsMode,
				out SnapToCellsModeProperty,
				SnapToCellsMode.Always,
				x => x.QueueOrRunApplyChanges(SchedulerChangeType.ActiveViewChanged));
			registrator.Register(
				x => x.TimeIndicatorVisibility,
				out TimeIndicatorVisibilityProperty,
				TimeIndicatorVisibility.CurrentDate,
				(x, oldValue, newValue) => x.OnTimeIndicatorVisibilityChanged(oldValue, newValue));
			registrator.Register(
				x => x.TimeMarkerVisibility,
				out TimeMarkerVisibilityProperty,
				TimeMarkerVisibility.Always,
				x => x.OnTimeMarkerVisibilityChanged());
			registrator.Register(
				x => x.CellMinHeight,
				out CellMinHeightProperty,
				23.0,
				x => x.QueueOrRunApplyChanges(SchedulerChangeType.ActiveViewChanged));
			registrator.Register(
				x => x.AllDayAppointmentMinHeight,
				out AllDayAppointmentMinHeightProperty,
				20.0);
			registrator.Register(
				x => x.AppointmentMinHeight,
				out AppointmentMinHeightProperty,
				20.0,
				x => x.QueueOrRunApplyChanges(SchedulerChangeType.ActiveViewChanged));
			registrator.Register(
				x => x.AllDaySeparatorSize,
				out AllDaySeparatorSizeProperty,
				2.0);
			// Both change notification and coercion of TimeRulers go through the shared scheduler
			// component helper.
			registrator.Register(
				x => x.TimeRulers,
				out TimeRulersProperty,
				(TimeRulerCollection)null,
				(x, oldValue, newValue) => SchedulerComponentHelper.OnPropertyChanged(x, oldValue, newValue),
				(x, value) => SchedulerComponentHelper.CoerceProperty(x, value, false));
			registrator.Register(
				x => x.TimeRulersSource,
				out TimeRulersSourceProperty,
				(IEnumerable)null,
				(x, e) => x.OnTimeRulersSourceChanged(e));
			registrator.Register(
				x => x.TimeRulerTemplate,
				out TimeRulerTemplateProperty,
				(DataTemplate)null,
				(x, e) => x.OnTimeRulerTemplateChanged(e));
			// The 30-minute default is one of the entries Initialize puts into TimeScales, so the
			// zoom methods find it at a known index.
			registrator.Register(
				x => x.TimeScale,
				out TimeScaleProperty,
				TimeSpan.FromMinutes(30.0),
				(x, oldValue, newValue) => x.OnTimeScaleChanged(oldValue, newValue));
			registrator.Register(
				x => x.TimeScales,
				out TimeScalesProperty,
				(TimeSpanCollection)null);
			registrator.Register(
				x => x.TimeRulerSize,
				out TimeRulerSizeProperty,
				52.0);
			registrator.Register(
				x => x.VisibleTime,
				out VisibleTimeProperty,
				TimeSpanRange.Day,
				(x, oldValue, newValue) => x.OnVisibleTimeChanged(oldValue, newValue));
			registrator.Register(
				x => x.CellStyle,
				out CellStyleProperty,
				(Style)null);
			registrator.Register(
				x => x.CellContentTemplate,
				out CellContentTemplateProperty,
				(DataTemplate)null);
			registrator.Register(
				x => x.CellContentTemplateSelector,
				out CellContentTemplateSelectorProperty,
				(DataTemplateSelector)null);
			registrator.Register(
				x => x.AllDayCellStyle,
				out AllDayCellStyleProperty,
				(Style)null);
			registrator.Register(
				x => x.AllDayCellContentTemplate,
				out AllDayCellContentTemplateProperty,
				(DataTemplate)null);
			registrator.Register(
				x => x.AllDayCellContentTemplateSelector,
				out AllDayCellContentTemplateSelectorProperty,
				(DataTemplateSelector)null);
			registrator.Register(
				x => x.AppointmentStyle,
				out AppointmentStyleProperty,
				(Style)null);
			registrator.Register(
				x => x.AppointmentContentTemplate,
				out AppointmentContentTemplateProperty,
				(DataTemplate)null);
			registrator.Register(
				x => x.AppointmentContentTemplateSelector,
				out AppointmentContentTemplateSelectorProperty,
				(DataTemplateSelector)null);
			registrator.Register(
				x => x.AllDayAppointmentStyle,
				out AllDayAppointmentStyleProperty,
				(Style)null);
			registrator.Register(
				x => x.AllDayAppointmentContentTemplate,
				out AllDayAppointmentContentTemplateProperty,
				(DataTemplate)null);
			registrator.Register(
				x => x.AllDayAppointmentContentTemplateSelector,
				out AllDayAppointmentContentTemplateSelectorProperty,
				(DataTemplateSelector)null);
			registrator.Register(
				x => x.TimeRulerCellStyle,
				out TimeRulerCellStyleProperty,
				(Style)null);
			registrator.Register(
				x => x.TopRowTime,
				out TopRowTimeProperty,
				TimeSpan.Zero,
				(x, oldValue, newValue) => x.OnTopRowTimeChanged(oldValue, newValue));
			// Registered directly with no metadata; it only stores the behavior instance.
			TimeRulerAttachedBehaviorProperty = DependencyProperty.RegisterAttached("TimeRulerAttachedBehavior", typeof(ItemsAttachedBehaviorCore<DayViewBase, TimeRuler>), typeof(DayViewBase), null);
		}
		#endregion
		/// <summary>
		/// Held while RecreateVisualData pushes the top row time into new visual data;
		/// OnTopRowTimeChanged skips its work while this is locked, so that push does not loop
		/// back.
		/// </summary>
		readonly Locker topRowTimeLocker = new Locker();
		/// <summary>
		/// Work-time ranges per interval and resource, filled by Scheduler.CalculateWorkTimes only
		/// when the scheduler uses custom work time; GetActualWorkTimeCore and TryGetWorkTimes read
		/// it only in that case.
		/// </summary>
		readonly CustomDayWorkTimesCache customWorkTimesCache = new CustomDayWorkTimesCache();
		protected DayViewBase() {
		}
		/// <summary>
		/// The setter is typed IDayViewVisualData, so the getter's cast holds for anything assigned
		/// through it.
		/// </summary>
		new public IDayViewVisualData VisualData { get { return (IDayViewVisualData)base.VisualData; } protected set { base.VisualData = value; } }
		[TypeConverter(typeof(TimeSpanRangeConverter))]
		public TimeSpanRange ActualVisibleTime {
			get { return (TimeSpanRange)GetValue(ActualVisibleTimeProperty); }
			private set { SetValue(ActualVisibleTimePropertyKey, value); }
		}
		public bool ShowAllDayArea {
			get { return (bool)GetValue(ShowAllDayAreaProperty); }
			set { SetValue(ShowAllDayAreaProperty, value); }
		}
		public bool ShowTimeIndicatorOverAppointment {
			get { return (bool)GetValue(ShowTimeIndicatorOverAppointmentProperty); }
			set { SetValue(ShowTimeIndicatorOverAppointmentProperty, value); }
		}
		public bool ShowWorkTimeOnly {
			get { return (bool)GetValue(ShowWorkTimeOnlyProperty); }
			set { SetValue(ShowWorkTimeOnlyProperty, value); }
		}
		[DevExpressXpfSchedulingLocalizedDescription("DayViewBaseSnapToCellsMode")]
		public SnapToCellsMode SnapToCellsMode {
			get { return (SnapToCellsMode)GetValue(SnapToCellsModeProperty); }
			set { SetValue(SnapToCellsModeProperty, value); }
		}
		[DevExpressXpfSchedulingLocalizedDescription("DayViewBaseTimeIndicatorVisibility")]
		public TimeIndicatorVisibility TimeIndicatorVisibility {
			get { return (TimeIndicatorVisibility)GetValue(TimeIndicatorVisibilityProperty); }
			set { SetValue(TimeIndicatorVisibilityProperty, value); }
		}
		public TimeMarkerVisibility TimeMarkerVisibility {
			get { return (TimeMarkerVisibility)GetValue(TimeMarkerVisibilityProperty); }
			set { SetValue(TimeMarkerVisibilityProperty, value); }
		}
		public double CellMinHeight {
			get { return (double)GetValue(CellMinHeightProperty); }
			set { SetValue(CellMinHeightProperty, value); }
		}
		public double AllDayAppointmentMinHeight {
			get { return (double)GetValue(AllDayAppointmentMinHeightProperty); }
			set { SetValue(AllDayAppointmentMinHeightProperty, value); }
		}
		public double AppointmentMinHeight {
			get { return (double)GetValue(AppointmentMinHeightProperty); }
			set { SetValue(AppointmentMinHeightProperty, value); }
		}
		public double AllDaySeparatorSize {
			get { return (double)GetValue(AllDaySeparatorSizeProperty); }
			set { SetValue(AllDaySeparatorSizeProperty, value); }
		}
		[DevExpressXpfSchedulingLocalizedDescription("DayViewBaseTimeRulers")]
		public TimeRulerCollection TimeRulers {
			get { return (TimeRulerCollection)GetValue(TimeRulersProperty); }
			set { SetValue(TimeRulersProperty, value); }
		}
		public IEnumerable TimeRulersSource { get { return (IEnumerable)GetValue(TimeRulersSourceProperty); } set { SetValue(TimeRulersSourceProperty, value); } }
		public DataTemplate TimeRulerTemplate { get { return (DataTemplate)GetValue(TimeRulerTemplateProperty); } set { SetValue(TimeRulerTemplateProperty, value); } }
		public TimeSpan TimeScale { get { return (TimeSpan)GetValue(TimeScaleProperty); } set { SetValue(TimeScaleProperty, value); } }
		[DevExpressXpfSchedulingLocalizedDescription("DayViewBaseTimeScales")]
		public TimeSpanCollection TimeScales { get { return (TimeSpanCollection)GetValue(TimeScalesProperty); } set { SetValue(TimeScalesProperty, value); } }
		public double TimeRulerSize { get { return (double)GetValue(TimeRulerSizeProperty); } set { SetValue(TimeRulerSizeProperty, value); } }
		[DevExpressXpfSchedulingLocalizedDescription("DayViewBaseVisibleTime")]
		[TypeConverter(typeof(TimeSpanRangeConverter))]
		public TimeSpanRange VisibleTime {
			get { return (TimeSpanRange)GetValue(VisibleTimeProperty); }
			set { SetValue(VisibleTimeProperty, value); }
		}
		public TimeSpan TopRowTime {
			get { return (TimeSpan)GetValue(TopRowTimeProperty); }
			set { SetValue(TopRowTimeProperty, value); }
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
		public Style AllDayCellStyle {
			get { return (Style)GetValue(AllDayCellStyleProperty); }
			set { SetValue(AllDayCellStyleProperty, value); }
		}
		public DataTemplate AllDayCellContentTemplate {
			get { return (DataTemplate)GetValue(AllDayCellContentTemplateProperty); }
			set { SetValue(AllDayCellContentTemplateProperty, value); }
		}
		public DataTemplateSelector AllDayCellContentTemplateSelector {
			get { return (DataTemplateSelector)GetValue(AllDayCellContentTemplateSelectorProperty); }
			set { SetValue(AllDayCellContentTemplateSelectorProperty, value); }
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
		public Style AllDayAppointmentStyle {
			get { return (Style)GetValue(AllDayAppointmentStyleProperty); }
			set { SetValue(AllDayAppointmentStyleProperty, value); }
		}
		public DataTemplate AllDayAppointmentContentTemplate {
			get { return (DataTemplate)GetValue(AllDayAppointmentContentTemplateProperty); }
			set { SetValue(AllDayAppointmentContentTemplateProperty, value); }
		}
		public DataTemplateSelector AllDayAppointmentContentTemplateSelector {
			get { return (DataTemplateSelector)GetValue(AllDayAppointmentContentTemplateSelectorProperty); }
			set { SetValue(AllDayAppointmentContentTemplateSelectorProperty, value); }
		}
		public Style TimeRulerCellStyle {
			get { return (Style)GetValue(TimeRulerCellStyleProperty); }
			set { SetValue(TimeRulerCellStyleProperty, value); }
		}
		/// <summary>
		/// Computed on demand by the visual data, so VisualData must already be built.
		/// </summary>
		internal TimeSpan BottomRowTime { get { return VisualData.CalcBottomRowTime(); } }
		#region WorkTime
		/// <summary>
		/// Without an attached scheduler this falls back to the default value in the metadata of
		/// the scheduler's WorkTime property, so the view can answer before attachment.
		/// </summary>
		internal TimeSpanRange ActualWorkTime {
			get {
				if (Scheduler == null)
					return (TimeSpanRange)SchedulerControl.WorkTimeProperty.DefaultMetadata.DefaultValue;
				return GetActualWorkTimeCore();
			}
		}
		#endregion
		Locker TopRowTimeLocker { get { return topRowTimeLocker; } }
		/// <summary>
		/// Visible days clipped to the shown time of day; created in Initialize and afterwards
		/// updated in place through TransformTo.
		/// </summary>
		protected internal override TimeIntervalCollection InnerActualVisibleIntervals { get; set; }
		#region ViewBase + IDayView
		IList<TimeInterval> IDayView.ActualVisibleIntervals { get { return InnerActualVisibleIntervals; } }
		/// <summary>
		/// Reads the scheduler's selection controller, so the view must be attached.
		/// </summary>
		bool IDayView.AreAppointmentsSelected { get { return Scheduler.AppointmentSelectionController.SelectedAppointments.Count != 0; } }
		TimeSpanRange IDayView.WorkTime { get { return ActualWorkTime; } }
		/// <summary>
		/// Snaps a selection to TimeScale steps, with the start anchored at the first visible time
		/// of the start's own day. An open start (DateTime.MinValue) with a real end is replaced by
		/// one tick before the end, so the start is rounded from inside the cell that ends at that
		/// end.
		/// </summary>
		public override DateTimeRange RoundSelectedInterval(DateTimeRange interval) {
			TimeSpan baseTimeOfDay = ActualVisibleTime.Start;
			DateTime baseStart = interval.Start.Date.Add(baseTimeOfDay);
			DateTime start = interval.Start;
			if (interval.Start == DateTime.MinValue && interval.End != DateTime.MinValue)
				start = interval.End.AddTicks(-1);
			start = start.Floor(TimeScale, baseStart);
			DateTime end = interval.End.Ceil(TimeScale, baseTimeOfDay);
			return new DateTimeRange(start, end);
		}
		/// <summary>
		/// Moves one step toward the end of TimeScales. With the default list (1 h, 30, 15, 10, 6,
		/// 5 min) that means a finer scale: 30 min at index 1 becomes 15 min at index 2. At 5 min,
		/// index 5, CanZoomInCore refuses because 6 is not below the count of 6.
		/// </summary>
		public override void ZoomIn() {
			int currentSlotIndex = TimeScales.FindNearestTimeSpanIndex(TimeScale);
			if (!CanZoomInCore(currentSlotIndex))
				return;
			TimeScale = TimeScales[currentSlotIndex + 1];
		}
		protected internal override bool CanZoomIn() {
			return CanZoomInCore(TimeScales.FindNearestTimeSpanIndex(TimeScale));
		}
		/// <summary>
		/// Mirror of ZoomIn: steps to the previous entry, so 30 min becomes 1 h, and it stops at
		/// index 0.
		/// </summary>
		public override void ZoomOut() {
			int currentSlotIndex = TimeScales.FindNearestTimeSpanIndex(TimeScale);
			if (!CanZoomOutCore(currentSlotIndex))
				return;
			TimeScale = TimeScales[currentSlotIndex - 1];
		}
		protected internal override bool CanZoomOut() {
			return CanZoomOutCore(TimeScales.FindNearestTimeSpanIndex(TimeScale));
		}
		/// <summary>
		/// A negative index means TimeScale was not matched in TimeScales; both zoom directions
		/// then report false.
		/// </summary>
		bool CanZoomInCore(int currentSlotIndex) {
			if (currentSlotIndex < 0)
				return false;
			return currentSlotIndex + 1 < TimeScales.Count;
		}
		bool CanZoomOutCore(int currentSlotIndex) {
			if (currentSlotIndex < 0)
				return false;
			return currentSlotIndex - 1 >= 0;
		}
		/// <summary>
		/// A new selection manager is built on each call, so each move works from the current
		/// scheduler and view state.
		/// </summary>
		internal override void MoveSelection(SelectionAction direction, bool continueSelection) {
			DayViewCellSelectionManager manager = new DayViewCellSelectionManager(Scheduler, this);
			manager.MoveSelection(direction, continueSelection);
		}
		internal override ILayoutContext CreateDragResizeLayoutContext() {
			return new DayViewDragResizeLayoutContext(this);
		}
		/// <summary>
		/// Grouping by date gets the date-major visual data; any other group type, including none,
		/// gets the resource-grouped form. Cell containers are created before SetTopRowTime, which
		/// runs under the top-row lock so a TopRowTime change it causes is not pushed back into the
		/// visual data.
		/// </summary>
		internal override void RecreateVisualData() {
			if (Scheduler == null)
				return;
			VisualData = Scheduler.ActualGroupType == SchedulerGroupType.Date ? (IDayViewVisualData)new DayViewGroupByDateVisualData(this) : new DayViewGroupByResourceVisualData(this);
			VisualData.CreateCellContainers();
			TopRowTimeLocker.DoLockedAction(() => VisualData.SetTopRowTime());
		}
		/// <summary>
		/// A fixed scale at the current TimeScale; CreateTodayRange uses its duration as the length
		/// of a default range.
		/// </summary>
		internal override ITimeScale GetBaseTimeScale() {
			return new FixedTimeScale(TimeScale);
		}
		/// <summary>
		/// The base update always runs; the clipping below runs only when the view is attached and
		/// active. ShowWorkTimeOnly clips days to the actual work time instead of VisibleTime. The
		/// existing collection is transformed in place, so the reference returned by
		/// IDayView.ActualVisibleIntervals stays the same object.
		/// </summary>
		internal override void UpdateVisibleIntervalsOnlyCore(TimeIntervalCollection visibleIntervals) {
			base.UpdateVisibleIntervalsOnlyCore(visibleIntervals);
			if (Scheduler == null || !IsActive)
				return;
			TimeSpanRange visibleTime = ShowWorkTimeOnly ? ActualWorkTime : VisibleTime;
			TimeIntervalCollection actualIntervals = CreateActualIntervals(visibleTime, visibleIntervals);
			InnerActualVisibleIntervals.TransformTo(actualIntervals);
		}
		/// <summary>
		/// Each visible day interval is shifted into the shown time of day: start plus
		/// visibleTime.Start, end plus visibleTime.End. Example: a day starting at midnight with
		/// visible time 8:00–18:00 becomes 8:00–18:00 of that day. The duration is capped at the
		/// span left before DateTime.MaxValue, so adding visibleTime.End to the last representable
		/// day cannot overflow.
		/// </summary>
		TimeIntervalCollection CreateActualIntervals(TimeSpanRange visibleTime, TimeIntervalCollection visibleIntervals) {
			TimeIntervalCollection actualIntervals = new TimeIntervalCollection();
			foreach (TimeInterval interval in visibleIntervals) {
				TimeInterval actualInterval = interval.Clone(true);
				DateTime actualStart = actualInterval.Start + visibleTime.Start;
				TimeSpan leftTimeSpan = DateTime.MaxValue - actualInterval.Start;
				TimeSpan duration = leftTimeSpan < visibleTime.End
					? leftTimeSpan
					: visibleTime.End;
				DateTime actualEnd = actualInterval.Start + duration;
				actualInterval.Start = actualStart;
				actualInterval.End = actualEnd;
				actualIntervals.Add(actualInterval);
			}
			return actualIntervals;
		}
		/// <summary>
		/// The custom work-time cache is refilled first, because CalculateActualVisibleTime may
		/// read ActualWorkTime, which returns the cache's total range under custom work time.
		/// </summary>
		internal override void UpdateInnerVisibleWorkTime(TimeIntervalCollection visibleIntervals, ResourceItemCollection visibleResources) {
			if (Scheduler == null || !IsActive)
				return;
			UpdateInnerVisibleWorkTimeCore(visibleIntervals, visibleResources);
			ActualVisibleTime = CalculateActualVisibleTime();
		}
		/// <summary>
		/// With the scheduler's standard work time the cache is left untouched, and no reader uses
		/// it in that mode.
		/// </summary>
		void UpdateInnerVisibleWorkTimeCore(TimeIntervalCollection visibleIntervals, ResourceItemCollection visibleResources) {
			if (Scheduler.IsCustomWorkTime)
				Scheduler.CalculateWorkTimes(customWorkTimesCache, visibleIntervals, visibleResources);
		}
		/// <summary>
		/// Work times are calculated per visible resource, so after the resource set changes the
		/// work-time clip is redone. With ShowWorkTimeOnly off, the VisibleTime clip does not
		/// depend on resources and nothing is done.
		/// </summary>
		internal override void UpdateVisibleIntervalsAfterUpdateVisibleResources(TimeIntervalCollection visibleIntervals) {
			if (Scheduler == null || !IsActive || !ShowWorkTimeOnly)
				return;
			TimeIntervalCollection actualIntervals = CreateActualIntervals(ActualWorkTime, visibleIntervals);
			InnerActualVisibleIntervals.TransformTo(actualIntervals);
		}
		/// <summary>
		/// Under custom work time the answer is the cache's total range, so it reflects the last
		/// CalculateWorkTimes call and not Scheduler.WorkTime.
		/// </summary>
		internal override TimeSpanRange GetActualWorkTimeCore() {
			if (!Scheduler.IsCustomWorkTime)
				return base.GetActualWorkTimeCore();
			return customWorkTimesCache.TotalRange;
		}
		/// <summary>
		/// Runs through the scheduler's action queue. If the appointment lies wholly outside the
		/// span of the clipped visible intervals, the scheduler's start first moves to the
		/// appointment's date; then the visual data brings the appointment into view.
		/// </summary>
		internal override void MakeAppointmentVisible(AppointmentItem appointment) {
			Scheduler.ActionQueue.Immediate(() => {
				if (!InnerActualVisibleIntervals.Interval.IntersectsWithExcludingBoundsEx(appointment.Interval))
					Scheduler.Start = appointment.Start.Date;
				VisualData.MakeAppointmentVisible(appointment);
			});
		}
		internal override LayoutContextBase CreateLayoutContext() {
			return new DayViewLayoutContext(this);
		}
		/// <summary>
		/// Returns null when the view is detached or the control under the point is not a day view
		/// control.
		/// </summary>
		internal DayViewControlBase TryGetViewControl(Point hitPoint) {
			if (Scheduler == null)
				return null;
			return Scheduler.GetViewControl(hitPoint) as DayViewControlBase;
		}
		#endregion
		#region ViewBase
		/// <summary>
		/// Defaults are applied with SetCurrentValue, so values set in markup or by bindings are
		/// not replaced. One time ruler is added. TimeScales is ordered from coarsest to finest,
		/// which is the direction ZoomIn walks.
		/// </summary>
		protected override void Initialize() {
			InnerActualVisibleIntervals = new TimeIntervalCollection();
			base.Initialize();
			TimeRulerCollection rulers = new TimeRulerCollection();
			rulers.Add(new TimeRuler());
			SetCurrentValue(TimeRulersProperty, rulers);
			TimeSpanCollection scales = new TimeSpanCollection();
			scales.Add(TimeSpan.FromHours(1.0));
			scales.Add(TimeSpan.FromMinutes(30.0));
			scales.Add(TimeSpan.FromMinutes(15.0));
			scales.Add(TimeSpan.FromMinutes(10.0));
			scales.Add(TimeSpan.FromMinutes(6.0));
			scales.Add(TimeSpan.FromMinutes(5.0));
			SetCurrentValue(TimeScalesProperty, scales);
		}
		/// <summary>
		/// The WorkTimeChanged handler is added on attach and removed on detach, before base
		/// detaching, while Scheduler is still set.
		/// </summary>
		protected override void OnAttached() {
			base.OnAttached();
			Scheduler.WorkTimeChanged += OnWorkTimeChanged;
		}
		protected override void OnDetaching() {
			Scheduler.WorkTimeChanged -= OnWorkTimeChanged;
			base.OnDetaching();
		}
		/// <summary>
		/// The default selection starts at the visible range start, moved forward to the work-day
		/// start if earlier, then floored to TimeScale, and it lasts one TimeScale. Example: a
		/// visible range starting at midnight, work time from 8:00 and a 30-minute scale give
		/// 8:00–8:30.
		/// </summary>
		protected override DateTimeRange CreateDefaultSelectedInterval() {
			DateTime start = GetVisibleRange().Start;
			DateTime workDayStart = start.Date + ActualWorkTime.Start;
			if (start < workDayStart)
				start = workDayStart;
			start = start.Floor(TimeScale);
			return new DateTimeRange(start, start.Add(TimeScale));
		}
		/// <summary>
		/// Splits a flat column index into an interval index. With date grouping, resources repeat
		/// within each day, so with 3 resources index 7 is interval 2. Otherwise days repeat within
		/// each resource, so with 5 intervals index 7 is interval 2. The divisor count must be
		/// non-zero.
		/// </summary>
		protected virtual int CalculateIntervalIndex(int generalIndex) {
			return Scheduler.ActualGroupType == SchedulerGroupType.Date
				? generalIndex / Scheduler.InnerVisibleResources.Count
				: generalIndex % InnerActualVisibleIntervals.Count;
		}
		/// <summary>
		/// Companion to CalculateIntervalIndex: with date grouping and 3 resources, index 7 is
		/// resource 1; with resource grouping and 5 intervals, 7 / 5 gives resource 1.
		/// </summary>
		protected virtual int CalculateResourceIndex(int generalIndex) {
			return Scheduler.ActualGroupType == SchedulerGroupType.Date
				? generalIndex % Scheduler.InnerVisibleResources.Count
				: generalIndex / InnerActualVisibleIntervals.Count;
		}
		/// <summary>
		/// Inverse of the two split methods. Date grouping with 3 resources turns interval 2,
		/// resource 1 into 2 * 3 + 1 = 7. Resource grouping with 5 intervals turns it into 1 * 5 +
		/// 2 = 7. All-day edges are looked up in the scheduler's whole-day intervals, others in the
		/// clipped ones.
		/// </summary>
		protected virtual int CalculateColumnIndex(DateTime selectedIntervalEdge, ResourceItem selectedResource, bool isAllDay) {
			int selectedIntervalIndex = CalculateIntervalIndex(selectedIntervalEdge, isAllDay);
			int selectedResourceIndex = Scheduler.InnerVisibleResources.FindIndex(x => x == selectedResource);
			return Scheduler.ActualGroupType == SchedulerGroupType.Date
				? selectedIntervalIndex * Scheduler.InnerVisibleResources.Count + selectedResourceIndex
				: selectedResourceIndex * InnerActualVisibleIntervals.Count + selectedIntervalIndex;
		}
		/// <summary>
		/// Both step a full week from the first clipped visible interval, which must exist; derived
		/// views can override the step.
		/// </summary>
		protected virtual DateTime GetPreviousVisibleIntervalStart() {
			return InnerActualVisibleIntervals[0].Start - TimeSpan.FromDays(7.0);
		}
		protected virtual DateTime GetNextVisibleIntervalStart() {
			return InnerActualVisibleIntervals[0].Start + TimeSpan.FromDays(7.0);
		}
		/// <summary>
		/// The single rule for ActualVisibleTime, shared by every handler that can change it.
		/// </summary>
		protected TimeSpanRange CalculateActualVisibleTime() {
			if (!ShowWorkTimeOnly)
				return VisibleTime;
			return ActualWorkTime;
		}
		protected override TimeIntervalCollection CreateInnerVisibleIntervals() {
			return new DayIntervalCollection();
		}
		#endregion
		#region ViewBase + ValidateSelection
		/// <summary>
		/// Returns the selection untouched while validation is locked. With the all-day area shown,
		/// a selection on whole-day boundaries is cut to the scheduler's visible days and kept if
		/// it still lies on midnights. Otherwise the result is the union of the selection's
		/// overlaps with each clipped interval, so hours outside the shown time are trimmed. No
		/// overlap gives DateTimeRange.Empty.
		/// </summary>
		protected override DateTimeRange IntersectWithVisibleIntervals(DateTimeRange selection) {
			if (ValidateSelectionByVisibleIntervalLocker.IsLocked)
				return selection;
			if (ShowAllDayArea) {
				if (selection.Start == selection.Start.Date && selection.End == selection.End.Date) {
					DateTimeRange visibleIntervals = Scheduler.InnerVisibleIntervals.Interval
						.ToDateTimeRange()
						.Intersect(selection);
					if (visibleIntervals != DateTimeRange.Empty) {
						if (visibleIntervals.Start == visibleIntervals.Start.Date && visibleIntervals.End == visibleIntervals.End.Date)
							return visibleIntervals;
					}
				}
			}
			var selectedIntervals = DateTimeRange.Empty;
			foreach (TimeInterval visibleInterval in InnerActualVisibleIntervals) {
				DateTimeRange visibleIntervalRange = visibleInterval.ToDateTimeRange();
				DateTimeRange intersection = visibleIntervalRange.Intersect(selection);
				if (!intersection.IsEmpty) {
					if (selectedIntervals.IsEmpty)
						selectedIntervals = intersection;
					else selectedIntervals = selectedIntervals.Union(visibleIntervalRange.Intersect(selection));
				}
			}
			return selectedIntervals;
		}
		#endregion
		/// <summary>
		/// The start is returned unchanged; only the selected range is rebuilt on that start's
		/// date.
		/// </summary>
		internal override DateTime GetValidTodayStart(DateTime start, out DateTimeRange selectedRange) {
			selectedRange = CreateTodayRange(start.Date);
			return start;
		}
		/// <summary>
		/// Moves the current selection's times of day onto baseStart. Two non-midnight times are
		/// ordered smaller first, so 9:00 and 10:30 give 9:00–10:30, and equal times give one base
		/// scale length. Only a start time keeps the selection's duration; only an end time runs
		/// from midnight to it. A midnight-to-midnight selection becomes one base scale from
		/// midnight, which is 30 minutes with the default TimeScale.
		/// </summary>
		internal DateTimeRange CreateTodayRange(DateTime baseStart) {
			DateTimeRange selectedInterval = Scheduler.SelectedInterval;
			TimeSpan startTime = selectedInterval.Start.TimeOfDay;
			TimeSpan endTime = selectedInterval.End.TimeOfDay;
			if (startTime != TimeSpan.Zero && endTime != TimeSpan.Zero) {
				if (startTime < endTime)
					return new DateTimeRange(baseStart + startTime, baseStart + endTime);
				if (startTime > endTime)
					return new DateTimeRange(baseStart + endTime, baseStart + startTime);
				return new DateTimeRange(baseStart + startTime, baseStart + startTime + GetBaseTimeScale().GetDuration());
			}
			if (startTime != TimeSpan.Zero)
				return new DateTimeRange(baseStart + startTime, baseStart + startTime + selectedInterval.GetDuration());
			if (endTime != TimeSpan.Zero)
				return new DateTimeRange(baseStart, baseStart + endTime);
			return new DateTimeRange(baseStart, baseStart + GetBaseTimeScale().GetDuration());
		}
		/// <summary>
		/// Scrolls resources only as far as needed. A resource before the first visible one becomes
		/// the first; one at or past the page end becomes the last. Example: first index 2, 3 per
		/// page, target 6: floor(2 + 3) = 5 &lt;= 6, so the first index becomes 6 - 3 + 1 = 4,
		/// showing resources 4 to 6.
		/// </summary>
		public override void EnsureResourceVisible(ResourceItem resource) {
			int resourceIndex = VisibleResources.IndexOf(resource);
			double targetResourceIndex = resourceIndex;
			double resourcesCountOnPage = ResourcesPerPage;
			if (FirstVisibleResourceIndex > targetResourceIndex) {
				FirstVisibleResourceIndex = targetResourceIndex;
				return;
			}
			if (Math.Floor(FirstVisibleResourceIndex + resourcesCountOnPage) <= targetResourceIndex)
				FirstVisibleResourceIndex = targetResourceIndex - resourcesCountOnPage + 1.0;
		}
		/// <summary>
		/// The resource calculator depends on whether any grouping is active and on
		/// KeepResourceDistanceOnAppointmentDrag. ShowAllDayArea is captured when the calculator is
		/// created.
		/// </summary>
		internal override AppointmentDragCalculatorBase CreateDragCalculator() {
			DragViewModelResourceCalculatorBase calc = DragViewModelResourceCalculatorFactory.GetCalculator(Scheduler.ActualGroupType != SchedulerGroupType.None, Scheduler.KeepResourceDistanceOnAppointmentDrag);
			return new DayViewAppointmentDragCalculator(calc, ShowAllDayArea);
		}
		internal override AppointmentResizeCalculatorBase CreateResizeCalculator() {
			return new DayViewAppointmentResizeCalculator(ShowAllDayArea);
		}
		/// <summary>
		/// Looks one tick past the edge, so an edge on a shared boundary is matched to the interval
		/// that starts there.
		/// </summary>
		int CalculateIntervalIndex(DateTime start, bool isAllDay) {
			return (isAllDay ? Scheduler.InnerVisibleIntervals : InnerActualVisibleIntervals).FindIndex(x => x.Contains(start.AddTicks(1)));
		}
		void OnVisibleTimeChanged(TimeSpanRange oldValue, TimeSpanRange newValue) {
			ActualVisibleTime = CalculateActualVisibleTime();
		}
		/// <summary>
		/// Ignored before visual data exists and while RecreateVisualData holds the lock. Otherwise
		/// the visual data takes the new time and a MoreButtonsChanged apply is queued.
		/// </summary>
		void OnTopRowTimeChanged(TimeSpan oldValue, TimeSpan newValue) {
			if (VisualData == null)
				return;
			TopRowTimeLocker.DoLockedActionIfNotLocked(() => {
				VisualData.SetTopRowTime();
				QueueOrRunApplyChanges(SchedulerChangeType.MoreButtonsChanged);
			});
		}
		/// <summary>
		/// Refills custom work times for the scheduler's current days and resources, then
		/// recomputes ActualVisibleTime. The ActiveViewChanged apply is queued here as well, so the
		/// layout follows a work-time change even when the shown range stays the same.
		/// </summary>
		void OnWorkTimeChanged(object sender, EventArgs e) {
			if (Scheduler != null)
				UpdateInnerVisibleWorkTimeCore(Scheduler.InnerVisibleIntervals, Scheduler.InnerVisibleResources);
			ActualVisibleTime = CalculateActualVisibleTime();
			QueueOrRunApplyChanges(SchedulerChangeType.ActiveViewChanged);
		}
		void OnShowWorkTimeOnlyChanged(bool oldValue, bool newValue) {
			ActualVisibleTime = CalculateActualVisibleTime();
		}
		/// <summary>
		/// Every route that changes the shown time of day ends here: intervals are recomputed
		/// first, then an ActiveViewChanged apply is queued.
		/// </summary>
		void OnActualVisibleTimeChanged(TimeSpanRange oldValue, TimeSpanRange newValue) {
			Update(UpdateActions.UpdateIntervals);
			QueueOrRunApplyChanges(SchedulerChangeType.ActiveViewChanged);
		}
		void OnShowAllDayAreaChanged(bool oldValue, bool newValue) {
			QueueOrRunApplyChanges(SchedulerChangeType.ActiveViewChanged);
		}
		void OnTimeScaleChanged(TimeSpan oldValue, TimeSpan newValue) {
			QueueOrRunApplyChanges(SchedulerChangeType.ActiveViewChanged);
		}
		#region TimeRulerAttachedBehavior
		/// <summary>
		/// Passes TimeRulers as the target collection and new TimeRuler as the item factory; the
		/// behavior instance is kept in TimeRulerAttachedBehaviorProperty.
		/// </summary>
		void OnTimeRulersSourceChanged(DependencyPropertyChangedEventArgs e) {
			ItemsAttachedBehaviorCore<DayViewBase, TimeRuler>.OnItemsSourcePropertyChanged(this, e, TimeRulerAttachedBehaviorProperty, TimeRulerTemplateProperty, null, null, owner => TimeRulers, owner => new TimeRuler(), null, null, null, null, true, true, null, true);
		}
		void OnTimeRulerTemplateChanged(DependencyPropertyChangedEventArgs e) {
			ItemsAttachedBehaviorCore<DayViewBase, TimeRuler>.OnItemsGeneratorTemplatePropertyChanged(this, e, TimeRulerAttachedBehaviorProperty);
		}
		#endregion
		/// <summary>
		/// Both visibility handlers only refresh visual data that already exists.
		/// </summary>
		void OnTimeIndicatorVisibilityChanged(TimeIndicatorVisibility oldValue, TimeIndicatorVisibility newValue) {
			if (VisualData != null)
				VisualData.UpdateTimeIndicators();
		}
		void OnTimeMarkerVisibilityChanged() {
			if (VisualData != null)
				VisualData.RecalcTimeMarkerVisibility();
		}
		/// <summary>
		/// Setting the property routes through OnTopRowTimeChanged, whose lock check decides
		/// whether the value is pushed back into the visual data.
		/// </summary>
		void IDayView.SetTopRowTime(TimeSpan value) {
			TopRowTime = value;
		}
		/// <summary>
		/// Without a scheduler this returns the metadata default work time. With standard work time
		/// it returns Scheduler.WorkTime, and with custom work time the cached ranges for that
		/// interval and resource.
		/// </summary>
		IEnumerable<TimeSpanRange> IDayView.TryGetWorkTimes(DateTimeRange interval, ResourceItem resource) {
			if (Scheduler == null)
				return new List<TimeSpanRange>() { (TimeSpanRange)SchedulerControl.WorkTimeProperty.DefaultMetadata.DefaultValue };
			return Scheduler.IsCustomWorkTime
				? customWorkTimesCache.FindRanges(interval, resource)
				: (IEnumerable<TimeSpanRange>)new List<TimeSpanRange>() { Scheduler.WorkTime };
		}
	}
}
