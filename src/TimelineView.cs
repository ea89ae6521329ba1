/*
 * Drives a scheduler view that lays time out along configurable time scales, one row per resource.
 * Whatever changes the layout inputs (the time scale collection or a scale's IsEnabled or
 * ShowHeaders, scheduler work days or work time, IntervalCount, Start, activation) calls
 * UpdateScaleController, which rebuilds the TimeScaleController for the scheduler's Start and
 * IntervalCount, recomputes visible intervals from the controller's main scale and queues a
 * VisibleIntervalsChanged apply. Navigation, zoom, selection moves and today handling all step
 * through ranges from that controller and write Scheduler.Start. Most members read Scheduler
 * without a null check, so they expect the view to be attached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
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
using DevExpress.Xpf.Utils;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
namespace DevExpress.Xpf.Scheduling {
	[StyleTypedProperty(Property = "CellStyle", StyleTargetType = typeof(TimelineCellControl))]
	[StyleTypedProperty(Property = "AppointmentStyle", StyleTargetType = typeof(TimelineAppointmentControl))]
	public class TimelineView : ViewBase, ITimelineView {
		/// <summary>
		/// Registers every dependency property. A TimeScales change first raises the property
		/// change, then moves the collection subscription, and its value passes through
		/// CoerceProperty. Changes to SnapToCellsMode, AppointmentMinWidth and StretchAppointments
		/// queue an ActiveViewChanged apply. AppointmentMinHeight, ResourceMinHeight and the style
		/// and template properties register no callback here. IntervalCount defaults to 10.
		/// </summary>
		static TimelineView() {
			DependencyPropertyRegistrator<TimelineView>.New().OverrideDefaultStyleKey()
				.Register(x => x.TimeScales, out TimeScalesProperty, (TimeScaleCollection)null, // Default is not used
						(x, oldValue, newValue) => {
							x.OnPropertyChanged(oldValue, newValue);
							x.OnTimeScalesChanged(oldValue, newValue);
						},
						(x, value) => x.CoerceProperty(value))
				.Register(x => x.TimeScalesSource, out TimeScalesSourceProperty, null, OnTimeScalesSourceChanged)
				.Register(x => x.TimeScaleStyle, out TimeScaleStyleProperty, null, OnTimeScaleTemplateChanged)
				.Register(x => x.TimeScaleTemplate, out TimeScaleTemplateProperty, null, OnTimeScaleTemplateChanged)
				.Register(x => x.TimeScaleTemplateSelector, out TimeScaleTemplateSelectorProperty, null, OnTimeScaleTemplateChanged)
				.Register(x => x.IntervalCount, out IntervalCountProperty, 10,
						(x, oldValue, newValue) => x.OnIntervalCountChanged(oldValue, newValue))
				.Register(x => x.SnapToCellsMode, out SnapToCellsModeProperty, SnapToCellsMode.Always,
						x => x.QueueOrRunApplyChanges(SchedulerChangeType.ActiveViewChanged))
				.Register(x => x.AppointmentMinHeight, out AppointmentMinHeightProperty, 20d)
				.Register(x => x.AppointmentMinWidth, out AppointmentMinWidthProperty, 7d,
						x => x.QueueOrRunApplyChanges(SchedulerChangeType.ActiveViewChanged))
				.Register(x => x.StretchAppointments, out StretchAppointmentsProperty, false,
						x => x.QueueOrRunApplyChanges(SchedulerChangeType.ActiveViewChanged))
				.Register(x => x.ResourceMinHeight, out ResourceMinHeightProperty, 60d)
				.Register(x => x.ResourceAutoHeight, out ResourceAutoHeightProperty, false)
				.Register(x => x.TimeIndicatorVisibility, out TimeIndicatorVisibilityProperty, Visibility.Visible)
				.Register(x => x.ShowTimeIndicatorOverAppointment, out ShowTimeIndicatorOverAppointmentProperty, false)
				.Register(x => x.CellStyle, out CellStyleProperty)
				.Register(x => x.CellContentTemplate, out CellContentTemplateProperty)
				.Register(x => x.CellContentTemplateSelector, out CellContentTemplateSelectorProperty)
				.Register(x => x.AppointmentStyle, out AppointmentStyleProperty)
				.Register(x => x.AppointmentContentTemplate, out AppointmentContentTemplateProperty)
				.Register(x => x.AppointmentContentTemplateSelector, out AppointmentContentTemplateSelectorProperty);
			// Attached property holding the items behavior that turns TimeScalesSource items into
			// TimeScaleBase entries of TimeScales.
			TimeScaleAttachedBehaviorProperty = DependencyProperty.RegisterAttached("TimeScaleAttachedBehavior", typeof(ItemsAttachedBehaviorCore<TimelineView, TimeScaleBase>), typeof(TimelineView));
		}
		/// <summary>
		/// Hands the new source to the attached behavior, which fills TimeScales using the scale
		/// template, selector and style properties and a factory that creates a FixedTimeScale.
		/// </summary>
		static void OnTimeScalesSourceChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
			ItemsAttachedBehaviorCore<TimelineView, TimeScaleBase>.OnItemsSourcePropertyChanged(sender, e, TimeScaleAttachedBehaviorProperty, TimeScaleTemplateProperty, TimeScaleTemplateSelectorProperty, TimeScaleStyleProperty, x => x.TimeScales, x => new FixedTimeScale());
		}
		/// <summary>
		/// Shared by the style, template and selector properties; the attached behavior handles the
		/// change.
		/// </summary>
		static void OnTimeScaleTemplateChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
			ItemsAttachedBehaviorCore<TimelineView, TimeScaleBase>.OnItemsGeneratorTemplatePropertyChanged(sender, e, TimeScaleAttachedBehaviorProperty);
		}
		#region Dependency Properties
		public static readonly DependencyProperty AppointmentContentTemplateProperty;
		public static readonly DependencyProperty AppointmentContentTemplateSelectorProperty;
		public static readonly DependencyProperty AppointmentMinHeightProperty;
		public static readonly DependencyProperty AppointmentMinWidthProperty;
		public static readonly DependencyProperty AppointmentStyleProperty;
		public static readonly DependencyProperty CellContentTemplateProperty;
		public static readonly DependencyProperty CellContentTemplateSelectorProperty;
		public static readonly DependencyProperty CellStyleProperty;
		public static readonly DependencyProperty IntervalCountProperty;
		public static readonly DependencyProperty SnapToCellsModeProperty;
		public static readonly DependencyProperty StretchAppointmentsProperty;
		public static readonly DependencyProperty ResourceMinHeightProperty;
		public static readonly DependencyProperty ResourceAutoHeightProperty;
		public static readonly DependencyProperty TimeIndicatorVisibilityProperty;
		public static readonly DependencyProperty ShowTimeIndicatorOverAppointmentProperty;
		[IgnoreDependencyPropertiesConsistencyChecker]
		protected static readonly DependencyProperty TimeScaleAttachedBehaviorProperty;
		public static readonly DependencyProperty TimeScalesProperty;
		public static readonly DependencyProperty TimeScalesSourceProperty;
		public static readonly DependencyProperty TimeScaleStyleProperty;
		public static readonly DependencyProperty TimeScaleTemplateProperty;
		public static readonly DependencyProperty TimeScaleTemplateSelectorProperty;
		#endregion Dependency Properties
		/// <summary>
		/// Computes the scale layout for the current Start and IntervalCount. Navigation, zoom,
		/// selection and visible interval calculation all read from it.
		/// </summary>
		readonly TimeScaleController scaleController;
		/// <summary>
		/// Filled by Scheduler.CalculateWorkTimes in UpdateInnerVisibleWorkTime and read by
		/// TryGetWorkTimes while custom work time is on.
		/// </summary>
		readonly CustomTimelineWorkTimesCache customWorkTimesCache = new CustomTimelineWorkTimesCache();
		public TimelineView() {
			InnerActualVisibleIntervals = new TimeIntervalCollection();
			scaleController = new TimeScaleController(this);
			// Each instance gets its own collection because the registered default is null.
			// SetCurrentValue runs the change callback, which subscribes to CollectionChanged,
			// without setting a local value, so a collection assigned later replaces it.
			SetCurrentValue(TimeScalesProperty, new TimeScaleCollection());
		}
		#region Properties
		#region TimeScale
		[
		DevExpressXpfSchedulingLocalizedDescription("TimelineViewTimeScales"),
		Browsable(false),
		]
		public TimeScaleCollection TimeScales {
			get { return (TimeScaleCollection)GetValue(TimeScalesProperty); }
			set { SetValue(TimeScalesProperty, value); }
		}
		public IEnumerable TimeScalesSource {
			get { return (IEnumerable)GetValue(TimeScalesSourceProperty); }
			set { SetValue(TimeScalesSourceProperty, value); }
		}
		public Style TimeScaleStyle {
			get { return (Style)GetValue(TimeScaleStyleProperty); }
			set { SetValue(TimeScaleStyleProperty, value); }
		}
		public DataTemplate TimeScaleTemplate {
			get { return (DataTemplate)GetValue(TimeScaleTemplateProperty); }
			set { SetValue(TimeScaleTemplateProperty, value); }
		}
		public DataTemplateSelector TimeScaleTemplateSelector {
			get { return (DataTemplateSelector)GetValue(TimeScaleTemplateSelectorProperty); }
			set { SetValue(TimeScaleTemplateSelectorProperty, value); }
		}
		#endregion TimeScale
		#region SingleLayout
		/// <summary>
		/// Number of main-scale intervals the controller lays out from Scheduler.Start.
		/// NavigateBackward also uses it as its count of backward steps.
		/// </summary>
		public int IntervalCount {
			get { return (int)GetValue(IntervalCountProperty); }
			set { SetValue(IntervalCountProperty, value); }
		}
		#endregion SingleLayout
		[DevExpressXpfSchedulingLocalizedDescription("TimelineViewSnapToCellsMode")]
		public SnapToCellsMode SnapToCellsMode {
			get { return (SnapToCellsMode)GetValue(SnapToCellsModeProperty); }
			set { SetValue(SnapToCellsModeProperty, value); }
		}
		#region Appointments
		public double AppointmentMinHeight {
			get { return (double)GetValue(AppointmentMinHeightProperty); }
			set { SetValue(AppointmentMinHeightProperty, value); }
		}
		public double AppointmentMinWidth {
			get { return (double)GetValue(AppointmentMinWidthProperty); }
			set { SetValue(AppointmentMinWidthProperty, value); }
		}
		public bool StretchAppointments {
			get { return (bool)GetValue(StretchAppointmentsProperty); }
			set { SetValue(StretchAppointmentsProperty, value); }
		}
		#endregion Appointments
		#region Resources
		public double ResourceMinHeight {
			get { return (double)GetValue(ResourceMinHeightProperty); }
			set { SetValue(ResourceMinHeightProperty, value); }
		}
		public bool ResourceAutoHeight {
			get { return (bool)GetValue(ResourceAutoHeightProperty); }
			set { SetValue(ResourceAutoHeightProperty, value); }
		}
		#endregion Resources
		#region TimeIndicator
		public Visibility TimeIndicatorVisibility {
			get { return (Visibility)GetValue(TimeIndicatorVisibilityProperty); }
			set { SetValue(TimeIndicatorVisibilityProperty, value); }
		}
		public bool ShowTimeIndicatorOverAppointment {
			get { return (bool)GetValue(ShowTimeIndicatorOverAppointmentProperty); }
			set { SetValue(ShowTimeIndicatorOverAppointmentProperty, value); }
		}
		#endregion TimeIndicator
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
		#endregion Properties
		/// <summary>
		/// The getter always returns the scheduler's live InnerVisibleIntervals and the setter
		/// discards its value, so the view keeps no copy of its own. Reading it needs an attached
		/// Scheduler.
		/// </summary>
		protected internal override TimeIntervalCollection InnerActualVisibleIntervals {
			get { return Scheduler.InnerVisibleIntervals; }
			set {  }
		}
		internal TimeScaleController ScaleController { get { return scaleController; } }
		TimeScaleController ITimelineView.ScaleController { get { return scaleController; } }
		/// <summary>
		/// Three cases. Without a scheduler it returns one range holding the default of
		/// SchedulerControl.WorkTimeProperty. With custom work time it returns the cached ranges
		/// for this interval and resource. Otherwise it returns the single Scheduler.WorkTime
		/// range.
		/// </summary>
		IEnumerable<TimeSpanRange> ITimelineView.TryGetWorkTimes(DateTimeRange interval, ResourceItem resource) {
			if (Scheduler == null)
				return new List<TimeSpanRange> { (TimeSpanRange)SchedulerControl.WorkTimeProperty.DefaultMetadata.DefaultValue };
			if (Scheduler.IsCustomWorkTime)
				return customWorkTimesCache.FindRanges(interval, resource);
			return new List<TimeSpanRange> { Scheduler.WorkTime };
		}
		/// <summary>
		/// Takes the start of the last visible interval and makes the start of the range the
		/// controller reports as next after it the new Scheduler.Start. This needs at least one
		/// visible interval.
		/// </summary>
		public override void NavigateForward() {
			System.DateTime selectedIntervalNewStart = scaleController.GetNextTimeRange(Scheduler.InnerVisibleIntervals[Scheduler.InnerVisibleIntervals.Count - 1].Start).Start;
			Scheduler.Start = selectedIntervalNewStart;
		}
		/// <summary>
		/// Steps back IntervalCount ranges from the first visible start. On an hourly main scale
		/// with IntervalCount 3, a first start of 08:00 steps through 07:00 and 06:00 to 05:00,
		/// which becomes Scheduler.Start.
		/// </summary>
		public override void NavigateBackward() {
			DateTime newStart = Scheduler.InnerVisibleIntervals[0].Start;
			for (int i = 0; i < IntervalCount; i++)
				newStart = scaleController.GetPrevTimeRange(newStart).Start;
			Scheduler.Start = newStart;
		}
		internal override void NavigateToday() {
			// Converts the machine's local now into the scheduler's time zone, so "today" matches
			// the dates the scheduler shows.
			DateTime now = TimeZoneEngineBase.ConvertTime(DateTime.Now, TimeZoneEngine.Local, Scheduler.TimeZone);
			Scheduler.SetTodayStart(now);
		}
		/// <summary>
		/// Both lists are snapshots taken before any IsEnabled change, so indices stay fixed during
		/// the loop. For each enabled scale, walked from last to first, it disables that scale,
		/// enables the scale after it in ActualScales and carries over its ShowHeaders. The reverse
		/// walk keeps the count of enabled scales. With [Day, Hour, Min30] and Day and Hour
		/// enabled, the result is Hour and Min30. A forward walk would end with Min30 alone.
		/// </summary>
		public override void ZoomIn() {
			IList<ITimeScale> availableScales = scaleController.GetSortedAndEnabledScales(true);
			IList<TimeScaleBase> actualScales = scaleController.ActualScales.ToList();
			if (!CanZoomInCore(availableScales, actualScales))
				return;
			int availableItemsCount = availableScales.Count;
			for (int i = availableItemsCount - 1; i >= 0; i--) {
				int currentIndex = actualScales.IndexOf((TimeScaleBase)availableScales[i]);
				TimeScaleBase currentScale = actualScales[currentIndex];
				currentScale.IsEnabled = false;
				TimeScaleBase nextActualScale = actualScales[currentIndex + 1];
				nextActualScale.ShowHeaders = currentScale.ShowHeaders;
				nextActualScale.IsEnabled = true;
			}
		}
		protected internal override bool CanZoomIn() {
			IList<ITimeScale> availableScales = scaleController.GetSortedAndEnabledScales(true);
			IList<TimeScaleBase> actualScales = scaleController.ActualScales.ToList();
			return CanZoomInCore(availableScales, actualScales);
		}
		/// <summary>
		/// Mirror of ZoomIn: it walks first to last and enables the previous scale. With [Day,
		/// Hour, Min30] and Hour and Min30 enabled, Hour gives way to Day and then Min30 to Hour,
		/// leaving Day and Hour.
		/// </summary>
		public override void ZoomOut() {
			IList<ITimeScale> availableScales = scaleController.GetSortedAndEnabledScales(true);
			IList<TimeScaleBase> actualScales = scaleController.ActualScales.ToList();
			if (!CanZoomOutCore(availableScales, actualScales))
				return;
			int availableScalesCount = availableScales.Count;
			for (int i = 0; i < availableScalesCount; i++) {
				int currentIndex = actualScales.IndexOf((TimeScaleBase)availableScales[i]);
				TimeScaleBase currentScale = actualScales[currentIndex];
				currentScale.IsEnabled = false;
				TimeScaleBase prevActualScale = actualScales[currentIndex - 1];
				prevActualScale.ShowHeaders = currentScale.ShowHeaders;
				prevActualScale.IsEnabled = true;
			}
		}
		protected internal override bool CanZoomOut() {
			IList<ITimeScale> availableScales = scaleController.GetSortedAndEnabledScales(true);
			IList<TimeScaleBase> actualScales = scaleController.ActualScales.ToList();
			return CanZoomOutCore(availableScales, actualScales);
		}
		/// <summary>
		/// Zoom in is allowed only when the last enabled scale is in ActualScales and is not its
		/// final item, so index + 1 exists in ZoomIn. It expects at least one enabled scale.
		/// </summary>
		bool CanZoomInCore(IList<ITimeScale> availableScales, IList<TimeScaleBase> actualScales) {
			int index = actualScales.IndexOf((TimeScaleBase)availableScales[availableScales.Count - 1]);
			if (index < 0)
				return false;
			return index < (actualScales.Count - 1);
		}
		/// <summary>
		/// False both when the first enabled scale is missing from ActualScales (index -1) and when
		/// it is already the first item, so index - 1 exists in ZoomOut.
		/// </summary>
		bool CanZoomOutCore(IList<ITimeScale> availableScales, IList<TimeScaleBase> actualScales) {
			int index = actualScales.IndexOf((TimeScaleBase)availableScales[0]);
			return index > 0;
		}
		/// <summary>
		/// Widens the interval to whole cells of the main scale: Start goes through Floor and End
		/// through Ceil. On an hourly scale whose Floor and Ceil round to whole hours, 08:20–09:10
		/// becomes 08:00–10:00. An empty interval, or a missing main scale, returns unchanged.
		/// </summary>
		public override DateTimeRange RoundSelectedInterval(DateTimeRange interval) {
			if (interval.IsEmpty)
				return interval;
			TimeScaleInfo scaleInfo = scaleController.MainScaleInfo;
			if (scaleInfo == null)
				return interval;
			ITimeScale scale = scaleInfo.Scale;
			bool isValid = true;
			// isValid is false when interval.End does not fall on a valid cell of the main scale. The
			// end is then snapped back to the end of the previous valid range instead of being
			// rounded up.
			DateTimeRange range = scale.GetTimeRange(interval.End, out isValid);
			return new DateTimeRange(scale.Floor(interval.Start), isValid ? scale.Ceil(interval.End) : scale.GetPrevTimeRange(range.Start).End);
		}
		/// <summary>
		/// Keeps the resource inside the window FirstVisibleResourceIndex .. +ResourcesPerPage.
		/// With first 2 and 3 per page (2–4), index 1 sets first to 1, and index 6 sets it to 6 - 3
		/// + 1 = 4, so 4–6 show.
		/// </summary>
		public override void EnsureResourceVisible(ResourceItem resource) {
			int selectedResourceIndex = VisibleResources.IndexOf(resource);
			if (FirstVisibleResourceIndex > selectedResourceIndex) {
				FirstVisibleResourceIndex = selectedResourceIndex;
				return;
			}
			if ((FirstVisibleResourceIndex + ResourcesPerPage) <= selectedResourceIndex) {
				FirstVisibleResourceIndex = selectedResourceIndex - ResourcesPerPage + 1d;
			}
		}
		/// <summary>
		/// The anchor is the moving edge of the selection. If the selection has grown left of where
		/// it began, the anchor is its start. Otherwise it is the last cell, the range before the
		/// end. On an hourly scale, 10:00–12:00 started at 10:00 anchors at 11:00, so Right yields
		/// 12:00–13:00.
		/// </summary>
		internal override void MoveSelection(SelectionAction direction, bool continueSelection) {
			ITimeScale scale = GetBaseTimeScale();
			IList<ResourceItem> visibleResources = Scheduler.VisibleResources;
			IList<DateTimeRange> visibleIntervals = Scheduler.VisibleIntervals;
			DateTimeRange selectedInterval = Scheduler.SelectedInterval;
			DateTime startForNextTimeRangeCalculation = selectedInterval.Start < Scheduler.CellSelectionController.SelectionStart ? selectedInterval.Start : scale.GetPrevTimeRange(selectedInterval.End).Start;
			DateTimeRange newTimeRange = selectedInterval;
			int newResourceIndex = visibleResources.IndexOf(Scheduler.SelectedResource);
			bool changeResources = false;
			switch (direction) {
				case SelectionAction.Right:
					newTimeRange = scaleController.GetNextTimeRange(startForNextTimeRangeCalculation);
					// A range the scheduler rejects ends the move with nothing changed.
					if (!Scheduler.CheckValidSelectedInterval(newTimeRange))
						return;
					break;
				case SelectionAction.Left:
					newTimeRange = scaleController.GetPrevTimeRange(startForNextTimeRangeCalculation);
					if (!Scheduler.CheckValidSelectedInterval(newTimeRange))
						return;
					break;
				// Up and Down clamp the resource index to the visible list and leave the time
				// range as it is.
				case SelectionAction.Down:
					newResourceIndex = newResourceIndex < visibleResources.Count - 1 ? newResourceIndex + 1 : newResourceIndex;
					changeResources = true;
					break;
				case SelectionAction.Up:
					newResourceIndex = newResourceIndex > 0 ? newResourceIndex - 1 : newResourceIndex;
					changeResources = true;
					break;
				case SelectionAction.Home:
					// Home and End select the cell at the start of the first or last visible
					// interval. The validity flag is ignored.
					newTimeRange = scale.GetTimeRange(visibleIntervals.First().Start, out bool _);
					break;
				case SelectionAction.End:
					newTimeRange = scale.GetTimeRange(visibleIntervals.Last().Start, out bool _);
					break;
			}
			// Scrolls when the new range leaves the view. Before the start, the view begins at the
			// range. At or past the end, it shifts by one interval to the second visible start, or
			// to the range itself when only one interval is visible. Both checks use the intervals
			// as they were before the scroll.
			TimeIntervalCollection visibleInterval = Scheduler.InnerVisibleIntervals;
			if (newTimeRange.Start < visibleInterval.Start)
				Scheduler.Start = newTimeRange.Start;
			if (newTimeRange.Start >= visibleInterval.End)
				Scheduler.Start = visibleInterval.Count > 1 ? visibleInterval[1].Start : newTimeRange.Start;
			// Extending a selection ignores a resource change, so Shift+Up or Shift+Down only
			// re-applies the current time range.
			if (continueSelection) {
				Scheduler.CellSelectionController.ContinueSelection(newTimeRange, false);
				return;
			}
			// A resource move keeps the time selection and scrolls the resource into view. A time
			// move replaces the selection.
			if (changeResources) {
				ResourceItem resource = visibleResources[newResourceIndex];
				Scheduler.CellSelectionController.ChangeSelectedResource(resource);
				EnsureResourceVisible(resource);
			} else {
				Scheduler.CellSelectionController.SetSelection(newTimeRange);
			}
		}
		internal override void UpdateInnerVisibleWorkTime(TimeIntervalCollection visibleIntervals, ResourceItemCollection visibleResources) {
			// Fills the cache only while attached, active and using custom work time. Otherwise
			// TryGetWorkTimes does not consult it.
			if (Scheduler != null && IsActive && Scheduler.IsCustomWorkTime)
				Scheduler.CalculateWorkTimes(customWorkTimesCache, visibleIntervals, visibleResources);
		}
		/// <summary>
		/// An appointment that intersects the visible span, as judged by
		/// IntersectsWithExcludingBoundsEx, leaves the view alone. Otherwise the view starts at the
		/// appointment's start.
		/// </summary>
		internal override void MakeAppointmentVisible(AppointmentItem appointment) {
			TimeInterval vizInterval = InnerActualVisibleIntervals.Interval;
			if (vizInterval.IntersectsWithExcludingBoundsEx(appointment.Interval))
				return;
			Scheduler.Start = appointment.Start;
		}
		internal override void RecreateVisualData() {
			VisualData = new TimelineViewVisualData(this);
		}
		/// <summary>
		/// Expects MainScaleInfo to be set. Callers such as CalculateVisibleInterval check it for
		/// null first.
		/// </summary>
		internal override ITimeScale GetBaseTimeScale() {
			return scaleController.MainScaleInfo.Scale;
		}
		internal override LayoutContextBase CreateLayoutContext() {
			return new TimelineViewLayoutContext(this);
		}
		internal override ILayoutContext CreateDragResizeLayoutContext() {
			return new TimelineViewDragResizeLayoutContext(this);
		}
		internal override AppointmentDragCalculatorBase CreateDragCalculator() {
			// The resource part of dragging depends on whether the scheduler groups and whether
			// drags keep the distance between resources.
			DragViewModelResourceCalculatorBase dragViewModelResourceCalculator = DragViewModelResourceCalculatorFactory.GetCalculator(Scheduler.ActualGroupType != SchedulerGroupType.None, Scheduler.KeepResourceDistanceOnAppointmentDrag);
			return new TimelineViewAppointmentDragCalculator(dragViewModelResourceCalculator);
		}
		internal override AppointmentResizeCalculatorBase CreateResizeCalculator() {
			return new TimelineViewAppointmentResizeCalculator();
		}
		internal override ILimitIntervalCalculator CreateLimitIntervalCalculator() {
			return new TimelineLimitIntervalCalculator(this);
		}
		/// <summary>
		/// The scale layout depends on Start, so every start change rebuilds it after the base
		/// handling.
		/// </summary>
		protected internal override void OnStartChanged(DateTime newValue) {
			base.OnStartChanged(newValue);
			UpdateScaleController(false);
		}
		#region ViewBase
		protected override void OnAttached() {
			base.OnAttached();
			// Work days and work time feed the scale layout, so their changes trigger a rebuild.
			// OnDetaching removes these handlers again.
			Scheduler.WorkDaysChanged += OnWorkDaysChanged;
			Scheduler.WorkTimeChanged += OnWorkTimeChanged;
		}
		protected override void OnDetaching() {
			// Handlers are removed before base.OnDetaching, the reverse of OnAttached's order.
			Scheduler.WorkDaysChanged -= OnWorkDaysChanged;
			Scheduler.WorkTimeChanged -= OnWorkTimeChanged;
			base.OnDetaching();
		}
		/// <summary>
		/// Defaults load only if no scales exist after initialization, so scales already added, for
		/// example in markup, are kept.
		/// </summary>
		protected override void OnInitialized(EventArgs e) {
			base.OnInitialized(e);
			if (TimeScales.Count == 0)
				TimeScales.LoadDefaults();
		}
		/// <summary>
		/// Activation triggers a rebuild. On deactivation UpdateScaleController returns at once.
		/// </summary>
		protected override void OnIsActiveChanged(bool oldValue, bool newValue) {
			base.OnIsActiveChanged(oldValue, newValue);
			UpdateScaleController(false);
		}
		/// <summary>
		/// The selection is returned as is and is not clipped to the visible intervals.
		/// </summary>
		protected override DateTimeRange IntersectWithVisibleIntervals(DateTimeRange selection) {
			return selection;
		}
		/// <summary>
		/// The start argument is not used: intervals come from the main scale the controller built
		/// from Scheduler.Start in its last Update. The collection is empty when there is no main
		/// scale.
		/// </summary>
		protected internal override TimeIntervalCollection CalculateVisibleInterval(DateTime start) {
			TimeIntervalCollection visibleIntervals = CreateInnerVisibleIntervals();
			if (scaleController.MainScaleInfo == null)
				return visibleIntervals;
			foreach (TimeScaleIntervalInfo intervalInfo in scaleController.MainScaleInfo.IntervalInfos) {
				visibleIntervals.Add(new TimeInterval(intervalInfo.Start, intervalInfo.End));
			}
			return visibleIntervals;
		}
		/// <summary>
		/// Defaults to the first cell of the main scale, or Empty when there is none. First()
		/// expects the main scale to hold at least one interval.
		/// </summary>
		protected override DateTimeRange CreateDefaultSelectedInterval() {
			if (scaleController.MainScaleInfo == null)
				return DateTimeRange.Empty;
			TimeScaleIntervalInfo scaleInfo = scaleController.MainScaleInfo.IntervalInfos.First();
			return new DateTimeRange(scaleInfo.Start, scaleInfo.End);
		}
		protected override TimeIntervalCollection CreateInnerVisibleIntervals() {
			return new TimeIntervalCollection();
		}
		/// <summary>
		/// A start inside a valid cell is returned unchanged, with that cell as selectedRange.
		/// Otherwise the previous range is used, or the next one if the previous is empty, and its
		/// start is returned.
		/// </summary>
		internal override System.DateTime GetValidTodayStart(System.DateTime start, out DateTimeRange selectedRange) {
			bool isValid;
			selectedRange = GetBaseTimeScale().GetTimeRange(start, out isValid);
			if (isValid)
				return start;
			selectedRange = scaleController.GetPrevTimeRange(start);
			if (selectedRange.IsEmpty)
				selectedRange = scaleController.GetNextTimeRange(start);
			return selectedRange.Start;
		}
		/// <summary>
		/// Same fallback as GetValidTodayStart, but it returns the whole cell. For a valid date
		/// that is the cell containing it, not the date itself.
		/// </summary>
		internal DateTimeRange GetValidTodayRange(DateTime date) {
			DateTimeRange range = GetBaseTimeScale().GetTimeRange(date, out bool isValid);
			if (isValid)
				return range;
			range = scaleController.GetPrevTimeRange(date);
			if (range.IsEmpty)
				range = scaleController.GetNextTimeRange(date);
			return range;
		}
		#endregion ViewBase
		#region Callbacks
		void OnWorkDaysChanged(object sender, EventArgs e) {
			UpdateScaleController(false);
		}
		void OnWorkTimeChanged(object sender, EventArgs e) {
			UpdateScaleController(false);
		}
		void OnIntervalCountChanged(int oldValue, int newValue) {
			UpdateScaleController(false);
		}
		/// <summary>
		/// Moves the CollectionChanged handler from the old collection to the new one, then
		/// rebuilds, so a replaced collection stops driving the layout.
		/// </summary>
		void OnTimeScalesChanged(TimeScaleCollection oldValue, TimeScaleCollection newValue) {
			if (oldValue != null)
				oldValue.CollectionChanged -= OnTimeScalesCollectionChanged;
			if (newValue != null)
				newValue.CollectionChanged += OnTimeScalesCollectionChanged;
			UpdateScaleController(false);
		}
		/// <summary>
		/// Rebuilds first, then detaches IsEnabled and ShowHeaders handlers from removed scales and
		/// attaches them to added ones. Toggling a scale in ZoomIn or ZoomOut reaches
		/// UpdateScaleController through these handlers.
		/// </summary>
		void OnTimeScalesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			UpdateScaleController(false);
			if (e.OldItems != null) {
				foreach (ITimeScale scale in e.OldItems) {
					scale.IsEnabledChanged -= OnScaleIsEnabledChanged;
					scale.ShowHeadersChanged -= OnScaleShowHeadersChanged;
				}
			}
			if (e.NewItems != null) {
				foreach (ITimeScale scale in e.NewItems) {
					scale.IsEnabledChanged += OnScaleIsEnabledChanged;
					scale.ShowHeadersChanged += OnScaleShowHeadersChanged;
				}
			}	
		}
		void OnScaleIsEnabledChanged(object sender, ValueChangedEventArgs<bool> e) {
			UpdateScaleController(false);
		}
		void OnScaleShowHeadersChanged(object sender, ValueChangedEventArgs<bool> e) {
			UpdateScaleController(false);
		}
		#endregion Callbacks
		/// <summary>
		/// Central refresh and a no-op while inactive. The order matters: visible intervals are
		/// read from the controller's main scale, so the controller updates first, then the
		/// intervals, and only then is the apply queued.
		/// </summary>
		void UpdateScaleController(bool force) {
			if (!IsActive)
				return;
			scaleController.Update(Scheduler.Start, IntervalCount, force);
			UpdateVisibleIntervalsOnly();
			Scheduler.QueueOrRunApplyChanges(SchedulerChangeType.VisibleIntervalsChanged);
		}
		/// <summary>
		/// A forced call sets Start directly. Otherwise Start is set only when StartChangedLocker
		/// is not already locked, so a call made during a start change in progress is dropped
		/// instead of re-entering it.
		/// </summary>
		void ITimelineView.UpdateStart(DateTime start, bool forceApplyChange) {
			if (Scheduler == null)
				return;
			if (forceApplyChange) {
				Scheduler.Start = start;
				return;
			}
			Scheduler.StartChangedLocker.DoLockedActionIfNotLocked(() => Scheduler.Start = start);
		}
		/// <summary>
		/// Runs as one batch on the action queue. It activates the first DayView, moves Start to
		/// the date and scrolls the active view to the resource's index. Nothing happens when the
		/// scheduler has no DayView.
		/// </summary>
		void ITimelineView.SwitchTo(DateTime date, ResourceItem resource) {
			Scheduler.ActionQueue.Batch(() => {
				if (Scheduler.Views.FirstOrDefault(x => x is DayView) is DayView dayView) {
					dayView.IsActive = true;
					Scheduler.Start = date;
					Scheduler.ActiveView.FirstVisibleResourceIndex = VisibleResources.IndexOf(resource);
				}
			});
		}
	}
}
