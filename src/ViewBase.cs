/*
 * Base class for scheduler views. A view attaches to a SchedulerControl owner and holds the
 * view-level dependency properties. It computes the visible day intervals and visible resources
 * and writes them into the scheduler's shared collections, then coerces the cell and appointment
 * selection to match. Setting IsActive to true while attached creates the scheduler's interval
 * collection, mirrors it into a read-only DateTimeRange collection and makes this view the
 * scheduler's ActiveView. Later Update calls recompute intervals and resources from
 * Scheduler.Start. Subclasses supply interval calculation, selection rounding, layout contexts and
 * drag/resize calculators, and two lockers stop selection clipping and resource-index feedback
 * from re-entering.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;

namespace DevExpress.Xpf.Scheduling {
	/// <summary>
	/// The StyleTypedProperty attributes declare the control types that DateHeaderStyle and
	/// ResourceHeaderStyle target. Designers use them to filter style choices.
	/// </summary>
	[StyleTypedProperty(Property = "DateHeaderStyle", StyleTargetType = typeof(Visual.DateHeaderControl))]
	[StyleTypedProperty(Property = "ResourceHeaderStyle", StyleTargetType = typeof(Visual.ResourceHeaderControl))]
	public abstract class ViewBase : SchedulerFrameworkComponent, IViewBase {
		/// <summary>
		/// Scheduler and VisualData are read-only dependency properties written through their keys.
		/// Scheduler is set only in OnAttached and OnDetaching, and VisualData only by subclasses.
		/// </summary>
		public static readonly DependencyProperty SchedulerProperty;
		static readonly DependencyPropertyKey SchedulerPropertyKey;
		public static readonly DependencyProperty VisualDataProperty;
		static readonly DependencyPropertyKey VisualDataPropertyKey;
		public static readonly DependencyProperty IsActiveProperty;
		public static readonly DependencyProperty CaptionProperty;
		public static readonly DependencyProperty DescriptionProperty;
		public static readonly DependencyProperty GlyphProperty;
		public static readonly DependencyProperty LargeGlyphProperty;
		public static readonly DependencyProperty MoreButtonsVisibilityProperty;
		public static readonly DependencyProperty NavigationButtonsVisibilityProperty;
		public static readonly DependencyProperty ShowDayHeadersProperty;
		public static readonly DependencyProperty ShowResourceHeadersProperty;
		public static readonly DependencyProperty ShowResourceNavigatorProperty;
		public static readonly DependencyProperty GroupSeparatorSizeProperty;
		public static readonly DependencyProperty ResourcesPerPageProperty;
		public static readonly DependencyProperty FirstVisibleResourceIndexProperty;
		public static readonly DependencyProperty DateHeaderStyleProperty;
		public static readonly DependencyProperty DateHeaderContentTemplateProperty;
		public static readonly DependencyProperty DateHeaderContentTemplateSelectorProperty;
		public static readonly DependencyProperty ResourceHeaderStyleProperty;
		public static readonly DependencyProperty ResourceHeaderContentTemplateProperty;
		public static readonly DependencyProperty ResourceHeaderContentTemplateSelectorProperty;
		public static readonly DependencyProperty AppointmentsDeferredRenderingProperty;
		public static readonly DependencyProperty AppointmentsDeferredRenderingRangeProperty;
		public static readonly DependencyProperty IsAppointmentsOpacityAnimationEnabledProperty;
		public static readonly DependencyProperty AppointmentsOpacityAnimationProperty;
		/// <summary>
		/// While this locker is held, IntersectWithVisibleIntervals returns the selection
		/// unclipped. It is taken through LockSelectionIntersectionWithVisibleInterval and released
		/// by disposing the returned object.
		/// </summary>
		readonly Locker validateSelectionByVisibleIntervalLocker = new Locker();
		/// <summary>
		/// One-way binding that copies InnerActualVisibleIntervals into the observable collection
		/// exposed as Scheduler.VisibleIntervals. It is disposed before each rebinding so that only
		/// one binding feeds the scheduler.
		/// </summary>
		IDisposable visibleIntervalsBinding;
		/// <summary>
		/// Guards both directions of FirstVisibleResourceIndex syncing, so a value pushed from the
		/// visual data does not echo straight back into it.
		/// </summary>
		readonly Locker firstVisibleResourceIndexLocker = new Locker();
		static ViewBase() {
			// The defaults set here are Auto button visibility, headers and navigator shown, a
			// separator size of 2, zero resources per page (a double), index 0, and a
			// deferred-rendering range of 7. Changing either button-visibility property queues a
			// scheduler change, which does nothing while detached. IsActive and
			// FirstVisibleResourceIndex have change handlers.
			DependencyPropertyRegistrator<ViewBase>.New()
				.RegisterReadOnly(d => d.Scheduler, out SchedulerPropertyKey, out SchedulerProperty, null)
				.RegisterReadOnly(d => d.VisualData, out VisualDataPropertyKey, out VisualDataProperty, null)
				.Register(d => d.IsActive, out IsActiveProperty, false, (x, oldValue, newValue) => x.OnIsActiveChanged(oldValue, newValue))
				.Register(d => d.Caption, out CaptionProperty)
				.Register(d => d.Description, out DescriptionProperty)
				.Register(d => d.Glyph, out GlyphProperty)
				.Register(d => d.LargeGlyph, out LargeGlyphProperty)
				.Register(d => d.MoreButtonsVisibility, out MoreButtonsVisibilityProperty, MoreButtonVisibility.Auto, x => { x.QueueOrRunApplyChanges(SchedulerChangeType.MoreButtonsChanged); })
				.Register(d => d.NavigationButtonsVisibility, out NavigationButtonsVisibilityProperty, NavigationButtonVisibility.Auto, x => { x.QueueOrRunApplyChanges(SchedulerChangeType.NavigationButtonsChanged); })
				.Register(d => d.ShowDayHeaders, out ShowDayHeadersProperty, true)
				.Register(d => d.ShowResourceHeaders, out ShowResourceHeadersProperty, true)
				.Register(d => d.ShowResourceNavigator, out ShowResourceNavigatorProperty, true)
				.Register(d => d.GroupSeparatorSize, out GroupSeparatorSizeProperty, 2d)
				.Register(d => d.ResourcesPerPage, out ResourcesPerPageProperty, 0d)
				.Register(d => d.FirstVisibleResourceIndex, out FirstVisibleResourceIndexProperty, 0d, (x, oldValue, newValue) => x.OnFirstVisibleResourceIndexChanged(oldValue, newValue))
				.Register(d => d.DateHeaderStyle, out DateHeaderStyleProperty)
				.Register(d => d.DateHeaderContentTemplate, out DateHeaderContentTemplateProperty)
				.Register(d => d.DateHeaderContentTemplateSelector, out DateHeaderContentTemplateSelectorProperty)
				.Register(d => d.ResourceHeaderStyle, out ResourceHeaderStyleProperty)
				.Register(d => d.ResourceHeaderContentTemplate, out ResourceHeaderContentTemplateProperty)
				.Register(d => d.ResourceHeaderContentTemplateSelector, out ResourceHeaderContentTemplateSelectorProperty)
				.Register(x => x.AppointmentsDeferredRendering, out AppointmentsDeferredRenderingProperty, false)
				.Register(x => x.AppointmentsDeferredRenderingRange, out AppointmentsDeferredRenderingRangeProperty, 7)
				.Register(x => x.IsAppointmentsOpacityAnimationEnabled, out IsAppointmentsOpacityAnimationEnabledProperty, false)
				.Register(x => x.AppointmentsOpacityAnimation, out AppointmentsOpacityAnimationProperty);
		}
		/// <summary>
		/// Initialize is virtual and runs from this base constructor, so a subclass's
		/// CreateLayoutContext runs before that subclass's own constructor body. It must not rely
		/// on fields assigned there.
		/// </summary>
		protected ViewBase() {
			Initialize();
		}
		public SchedulerControl Scheduler { 
			get { return (SchedulerControl)GetValue(SchedulerProperty); }
			private set { SetValue(SchedulerPropertyKey, value); }
		}
		public IViewVisualData VisualData { 
			get { return (IViewVisualData)GetValue(VisualDataProperty); }
			protected set { SetValue(VisualDataPropertyKey, value); }
		}
		public bool IsActive {
			get { return (bool)GetValue(IsActiveProperty); }
			set { SetValue(IsActiveProperty, value); }
		}
		public string Caption {
			get { return (string)GetValue(CaptionProperty); }
			set { SetValue(CaptionProperty, value); }
		}
		public string Description {
			get { return (string)GetValue(DescriptionProperty); }
			set { SetValue(DescriptionProperty, value); }
		}
		public ImageSource Glyph {
			get { return (ImageSource)GetValue(GlyphProperty); }
			set { SetValue(GlyphProperty, value); }
		}
		public ImageSource LargeGlyph {
			get { return (ImageSource)GetValue(LargeGlyphProperty); }
			set { SetValue(LargeGlyphProperty, value); }
		}
		public MoreButtonVisibility MoreButtonsVisibility {
			get { return (MoreButtonVisibility)GetValue(MoreButtonsVisibilityProperty); }
			set { SetValue(MoreButtonsVisibilityProperty, value); }
		}
		[DevExpressXpfSchedulingLocalizedDescription("ViewBaseNavigationButtonsVisibility")]
		public NavigationButtonVisibility NavigationButtonsVisibility {
			get { return (NavigationButtonVisibility)GetValue(NavigationButtonsVisibilityProperty); }
			set { SetValue(NavigationButtonsVisibilityProperty, value); }
		}
		public bool ShowDayHeaders {
			get { return (bool)GetValue(ShowDayHeadersProperty); }
			set { SetValue(ShowDayHeadersProperty, value); }
		}
		public bool ShowResourceHeaders {
			get { return (bool)GetValue(ShowResourceHeadersProperty); }
			set { SetValue(ShowResourceHeadersProperty, value); }
		}
		public bool ShowResourceNavigator {
			get { return (bool)GetValue(ShowResourceNavigatorProperty); }
			set { SetValue(ShowResourceNavigatorProperty, value); }
		}
		public double GroupSeparatorSize {
			get { return (double)GetValue(GroupSeparatorSizeProperty); }
			set { SetValue(GroupSeparatorSizeProperty, value); }
		}
		public double ResourcesPerPage {
			get { return (double)GetValue(ResourcesPerPageProperty); }
			set { SetValue(ResourcesPerPageProperty, value); }
		}
		/// <summary>
		/// A double, like ResourcesPerPage. Each change is forwarded to VisualData by
		/// OnFirstVisibleResourceIndexChanged unless the index locker is already held.
		/// </summary>
		public double FirstVisibleResourceIndex {
			get { return (double)GetValue(FirstVisibleResourceIndexProperty); }
			set { SetValue(FirstVisibleResourceIndexProperty, value); }
		}
		public Style DateHeaderStyle {
			get { return (Style)GetValue(DateHeaderStyleProperty); }
			set { SetValue(DateHeaderStyleProperty, value); }
		}
		public DataTemplate DateHeaderContentTemplate {
			get { return (DataTemplate)GetValue(DateHeaderContentTemplateProperty); }
			set { SetValue(DateHeaderContentTemplateProperty, value); }
		}
		public DataTemplateSelector DateHeaderContentTemplateSelector {
			get { return (DataTemplateSelector)GetValue(DateHeaderContentTemplateSelectorProperty); }
			set { SetValue(DateHeaderContentTemplateSelectorProperty, value); }
		}
		public Style ResourceHeaderStyle {
			get { return (Style)GetValue(ResourceHeaderStyleProperty); }
			set { SetValue(ResourceHeaderStyleProperty, value); }
		}
		public DataTemplate ResourceHeaderContentTemplate {
			get { return (DataTemplate)GetValue(ResourceHeaderContentTemplateProperty); }
			set { SetValue(ResourceHeaderContentTemplateProperty, value); }
		}
		public DataTemplateSelector ResourceHeaderContentTemplateSelector {
			get { return (DataTemplateSelector)GetValue(ResourceHeaderContentTemplateSelectorProperty); }
			set { SetValue(ResourceHeaderContentTemplateSelectorProperty, value); }
		}
		public bool AppointmentsDeferredRendering {
			get { return (bool)GetValue(AppointmentsDeferredRenderingProperty); }
			set { SetValue(AppointmentsDeferredRenderingProperty, value); }
		}
		public int AppointmentsDeferredRenderingRange {
			get { return (int)GetValue(AppointmentsDeferredRenderingRangeProperty); }
			set { SetValue(AppointmentsDeferredRenderingRangeProperty, value); }
		}
		public bool IsAppointmentsOpacityAnimationEnabled {
			get { return (bool)GetValue(IsAppointmentsOpacityAnimationEnabledProperty); }
			set { SetValue(IsAppointmentsOpacityAnimationEnabledProperty, value); }
		}
		public DoubleAnimation AppointmentsOpacityAnimation {
			get { return (DoubleAnimation)GetValue(AppointmentsOpacityAnimationProperty); }
			set { SetValue(AppointmentsOpacityAnimationProperty, value); }
		}
		/// <summary>
		/// Each typed accessor returns this view cast to one subclass, or null when it is a
		/// different view type. They are hidden from editor completion.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DayViewBase DayViewBase { get { return this as DayViewBase; } }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DayView DayView { get { return this as DayView; } }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public WorkWeekView WorkWeekView { get { return this as WorkWeekView; } }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public WeekView WeekView { get { return this as WeekView; } }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public MonthView MonthView { get { return this as MonthView; } }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public TimelineView TimelineView { get { return this as TimelineView; } }
		internal LayoutContextBase LayoutContext { get; private set; }
		/// <summary>
		/// Falls back to the default value declared on SchedulerControl.WorkDaysProperty when no
		/// scheduler is attached, so it can be read before attachment.
		/// </summary>
		protected WeekDays WorkDays { 
			get { return Scheduler != null ? Scheduler.WorkDays : (WeekDays)SchedulerControl.WorkDaysProperty.DefaultMetadata.DefaultValue; } }
		WeekDays IViewBase.WorkDays { get { return WorkDays; } }
		protected Locker ValidateSelectionByVisibleIntervalLocker { get { return validateSelectionByVisibleIntervalLocker; } }
		/// <summary>
		/// VisibleResources dereferences Scheduler without a check, so it is only valid while
		/// attached. The explicit IViewBase version below returns null instead.
		/// </summary>
		protected IList<TimeInterval> VisibleIntervals { get { return InnerActualVisibleIntervals; } }
		protected IList<ResourceItem> VisibleResources { get { return Scheduler.InnerVisibleResources; } }
		protected Locker FirstVisibleResourceIndexLocker { get { return firstVisibleResourceIndexLocker; } }
		bool IViewBase.ResourceSharing {
			get {
				return Scheduler != null ? Scheduler.ResourceSharing : false;
			}
		}
		IList<TimeInterval> IViewBase.VisibleIntervals { get { return InnerActualVisibleIntervals; } }
		IList<ResourceItem> IViewBase.VisibleResources { get { return Scheduler != null ? Scheduler.InnerVisibleResources : null; } }
		ILayoutContext IViewBase.LayoutContext { get { return LayoutContext; } }
		/// <summary>
		/// Return evaluates the selector on a non-null Scheduler and otherwise yields the fallback.
		/// So a detached view reports an empty interval, and SelectedResource below reports the
		/// empty placeholder resource.
		/// </summary>
		TimeInterval IViewBase.SelectedInterval { 
			get { return Scheduler.Return(x => x.SelectedInterval.ToTimeInterval(), () => TimeInterval.Empty); } 
		}
		ResourceItem IViewBase.SelectedResource { 
			get { return Scheduler.Return(x => x.SelectedResource, () => ResourceItemEmpty.Resource); } 
		}
		ITimeScale IViewBase.BaseTimeScale { get { return GetBaseTimeScale(); } }
		TimeZoneInfo IViewBase.TimeZone { get { return Scheduler != null ? Scheduler.TimeZone : null; } }	   
		internal protected abstract TimeIntervalCollection InnerActualVisibleIntervals { get; set; }
		public abstract DateTimeRange RoundSelectedInterval(DateTimeRange interval);
		/// <summary>
		/// DateTime.Now is local time, so it is converted into the scheduler's time zone before
		/// being used as the new start.
		/// </summary>
		internal virtual void NavigateToday() {
			DateTime now = TimeZoneEngineBase.ConvertTime(DateTime.Now, TimeZoneEngine.Local, Scheduler.TimeZone);
			Scheduler.SetTodayStart(now);
		}
		public abstract void NavigateForward();
		public abstract void NavigateBackward();
		/// <summary>
		/// Steps Start seven days past the start of the first visible interval, whatever the
		/// current Start is. For example, if the first visible interval starts on day 10, Start
		/// becomes day 17 and NavigatePrevInterval would give day 3. First() requires at least one
		/// visible interval.
		/// </summary>
		internal virtual void NavigateNextInterval() {
			DateTime start = Scheduler.InnerVisibleIntervals.First().Start;
			Scheduler.Start = start.AddDays(7);
		}
		internal virtual void NavigatePrevInterval() {
			DateTime start = Scheduler.InnerVisibleIntervals.First().Start;
			Scheduler.Start = start.AddDays(-7);
		}
		public abstract void EnsureResourceVisible(ResourceItem resource);
		public abstract void ZoomIn();
		public abstract void ZoomOut();
		/// <summary>
		/// Maps a requested selection resource to one that can be shown. Null gives the empty
		/// placeholder, a visible resource is kept, and an invisible one is replaced by the first
		/// of Scheduler.VisibleResources. When none are visible the result is the placeholder.
		/// </summary>
		internal virtual ResourceItem CoerceSelectionResource(ResourceItem resource) {
			if(resource == null)
				return ResourceItemEmpty.Resource;
			if(Scheduler.InnerVisibleResources.Contains(resource))
				return resource;
			else if(Scheduler.InnerVisibleResources.Count > 0)
				return Scheduler.VisibleResources.First();
			else
				return ResourceItemEmpty.Resource;
		}
		/// <summary>
		/// An invalid range is first collapsed to one tick at its start so that rounding has
		/// something to widen. The rounded range is then clipped to the visible span unless the
		/// selection locker is held. If clipping leaves nothing, for example a selection wholly
		/// outside the visible days, the subclass default is used.
		/// </summary>
		internal virtual DateTimeRange CoerceSelectedInterval(DateTimeRange interval) {
			if(!interval.IsValid)
				interval = new DateTimeRange(interval.Start, interval.Start.AddTicks(1));
			DateTimeRange selection = RoundSelectedInterval(interval);
			selection = IntersectWithVisibleIntervals(selection);
			if(!selection.IsEmpty)
				return selection;
			return CreateDefaultSelectedInterval();
		}
		internal abstract void MoveSelection(SelectionAction direction, bool continueSelection);
		internal abstract void MakeAppointmentVisible(AppointmentItem appointment);
		/// <summary>
		/// Dispatches on the update flags. With both flags, intervals are computed before resources
		/// are touched, so an inactive or uninitialised view aborts without refreshing resources
		/// either. With only the interval flag, UpdateVisibleIntervalsOnly runs. With only the
		/// resource flag, resources are refreshed and the current intervals are reused.
		/// </summary>
		internal void Update(UpdateActions actions) {
			if(Scheduler == null)
				return;
			if(actions.Contains(UpdateActions.UpdateIntervals)) {
				if(actions.Contains(UpdateActions.UpdateResources)) {
					TimeIntervalCollection visibleIntervals = TryCalculateVisibleIntervals();
					if(visibleIntervals == null)
						return;
					// Resources are refreshed before the work-time step because that step is
					// passed the new resource list.
					UpdateVisibleResources();
					ResourceItemCollection visibleResources = Scheduler.InnerVisibleResources;
					UpdateInnerVisibleWorkTime(visibleIntervals, visibleResources);
					UpdateVisibleIntervalsOnlyCore(visibleIntervals);
					// Cell selection is coerced only after the new intervals are in the
					// scheduler's collection, so it is clipped against the updated days.
					Scheduler.CellSelectionController.CoerceSelection();
					// Reads the scheduler's collection after it was filled in place, rather than
					// the freshly computed one, so appointment selection is filtered against what
					// the scheduler now holds.
					Scheduler.AppointmentSelectionController.UpdateSelectedAppointmentsByIntervals(Scheduler.InnerVisibleIntervals);
					Scheduler.AppointmentSelectionController.UpdateSelectedAppointmentsByResources(visibleResources);
				}
				else {
					UpdateVisibleIntervalsOnly();					
				}
			}
			else if(actions.Contains(UpdateActions.UpdateResources)) {
				UpdateVisibleResources();
				ResourceItemCollection visibleResources = Scheduler.InnerVisibleResources;
				TimeIntervalCollection visibleIntervals = Scheduler.InnerVisibleIntervals;
				UpdateInnerVisibleWorkTime(visibleIntervals, visibleResources);
				// This hook runs after resources change, for subclasses whose intervals depend on
				// resources. The base does nothing here.
				UpdateVisibleIntervalsAfterUpdateVisibleResources(visibleIntervals);
				Scheduler.CellSelectionController.CoerceSelection();
				Scheduler.AppointmentSelectionController.UpdateSelectedAppointmentsByResources(visibleResources);
			}
		}
		internal protected abstract TimeIntervalCollection CalculateVisibleInterval(DateTime start);
		/// <summary>
		/// Builds one 24-hour interval per supplied day, in the order given. Three days give three
		/// one-day intervals, and an empty list gives an empty collection.
		/// </summary>
		internal protected virtual TimeIntervalCollection CalculateVisibleInterval(IList<DateTime> days, DateTime start) {
			TimeIntervalCollection res = CreateInnerVisibleIntervals();
			foreach(DateTime day in days)
				res.Add(new TimeInterval(day, TimeSpan.FromDays(1)));
			return res;
		}
		/// <summary>
		/// The interval-only path of Update. It keeps the current resources but still recomputes
		/// work time, pushes intervals, coerces cell selection and filters selected appointments by
		/// interval.
		/// </summary>
		internal void UpdateVisibleIntervalsOnly() {
			TimeIntervalCollection visibleIntervals = TryCalculateVisibleIntervals();
			if(visibleIntervals == null) return;
			ResourceItemCollection visibleResources = Scheduler.InnerVisibleResources;
			UpdateInnerVisibleWorkTime(visibleIntervals, visibleResources);
			UpdateVisibleIntervalsOnlyCore(visibleIntervals);
			Scheduler.CellSelectionController.CoerceSelection();
			Scheduler.AppointmentSelectionController.UpdateSelectedAppointmentsByIntervals(Scheduler.InnerVisibleIntervals);
		}
		/// <summary>
		/// A null or empty list is ignored. Otherwise the first day becomes Scheduler.Start, and
		/// the intervals are then recomputed from that start.
		/// </summary>
		protected internal virtual void UpdateVisibleIntervals(IList<DateTime> days) {
			if(days == null || days.Count == 0) return;
			Scheduler.Start = days.First();
			UpdateVisibleIntervalsOnly();
		}
		protected internal virtual void OnStartChanged(DateTime newValue) {
		}
		internal abstract ITimeScale GetBaseTimeScale();
		internal abstract LayoutContextBase CreateLayoutContext();
		internal abstract ILayoutContext CreateDragResizeLayoutContext();
		internal abstract AppointmentDragCalculatorBase CreateDragCalculator();
		internal abstract AppointmentResizeCalculatorBase CreateResizeCalculator();
		internal abstract ILimitIntervalCalculator CreateLimitIntervalCalculator();
		/// <summary>
		/// The appointment's interval/resource pairs go into a HashSet so each cell container is
		/// matched with one lookup. Matching containers are marked Dirty. Do skips the work when
		/// VisualData is null. The next method does the same with the LayoutContextProcessed state.
		/// </summary>
		internal void MarkAppointmentContainersDirty(AppointmentItem apt) {
			var aptIntervalResources = new HashSet<IntervalResourcePair>(LayoutContext.GetCellContainerIntervalResourcesFromAppointment(apt, true));
			this.VisualData.Do(v => v.AllCellContainers.Where(c => aptIntervalResources.Contains(c.IntervalResource)).ForEach(c => c.State = ContainerState.Dirty));
		}
		internal void MarkAppointmentContainersLayoutContextProcessed(AppointmentItem apt) {
			var aptIntervalResources = new HashSet<IntervalResourcePair>(LayoutContext.GetCellContainerIntervalResourcesFromAppointment(apt, true));
			this.VisualData.Do(v => v.AllCellContainers.Where(c => aptIntervalResources.Contains(c.IntervalResource)).ForEach(c => c.State = ContainerState.LayoutContextProcessed));
		}
		internal abstract DateTime GetValidTodayStart(DateTime start, out DateTimeRange selectedRange);
		/// <summary>
		/// Updates the scheduler's existing collection in place instead of replacing it, so
		/// anything holding that instance sees the change. A discrete collection transforms itself
		/// toward the new intervals, and any other collection has its content replaced. A null
		/// computed collection or a missing target leaves everything as it was.
		/// </summary>
		internal virtual void UpdateVisibleIntervalsOnlyCore(TimeIntervalCollection visibleIntervals) {
			if(visibleIntervals == null)
				return;
			TimeIntervalCollection intervals  = Scheduler.InnerVisibleIntervals;
			if(intervals == null)
				return;
			DiscreteIntervalCollection discreteIntervals = intervals as DiscreteIntervalCollection;
			if(discreteIntervals != null) {
				discreteIntervals.TransformTo(visibleIntervals);
				return;
			}
			intervals.SetContent(visibleIntervals);
		}
		/// <summary>
		/// Base work time is the scheduler's WorkTime. Subclasses may override this to derive a
		/// different range.
		/// </summary>
		internal virtual TimeSpanRange GetActualWorkTimeCore() {
			return Scheduler.WorkTime;
		}
		/// <summary>
		/// Returns null, which callers treat as skip the update, when the view is detached or
		/// inactive, or when InitVisibleIntervals has not yet created the scheduler's collection.
		/// Otherwise it calculates from Scheduler.Start.
		/// </summary>
		internal TimeIntervalCollection TryCalculateVisibleIntervals() {
			if(Scheduler == null || !IsActive || Scheduler.InnerVisibleIntervals == null) return null;
			return CalculateVisibleInterval(Scheduler.Start);
		}
		/// <summary>
		/// Rebuilds the list from scratch. Without grouping, or when resources are bound but empty,
		/// it holds exactly the one empty placeholder, so layout always has at least one resource.
		/// Otherwise it holds the visible items in source order: three items with one hidden give
		/// two.
		/// </summary>
		internal virtual void UpdateVisibleResources() {
			Scheduler.InnerVisibleResources.Clear();
			if(Scheduler.ActualGroupType == SchedulerGroupType.None || (Scheduler.ResourceItems.IsBound && Scheduler.ResourceItems.Count == 0)) {
				Scheduler.InnerVisibleResources.Add(ResourceItemEmpty.Resource);
				return;
			}
			Scheduler.ResourceItems
				.Where(r => r.Visible)
				.ForEach(x => Scheduler.InnerVisibleResources.Add(x));
		}
		internal virtual void UpdateInnerVisibleWorkTime(TimeIntervalCollection visibleIntervals, ResourceItemCollection visibleResources) {
		}
		internal virtual void UpdateVisibleIntervalsAfterUpdateVisibleResources(TimeIntervalCollection visibleIntervals) {
		}
		/// <summary>
		/// Clipping is skipped entirely while the selection locker is held. The clipping itself
		/// lives in the overridable Core method.
		/// </summary>
		protected virtual DateTimeRange IntersectWithVisibleIntervals(DateTimeRange selection) {
			if(validateSelectionByVisibleIntervalLocker.IsLocked)
				return selection;
			return IntersectWithVisibleIntervalsCore(selection);
		}
		protected abstract DateTimeRange CreateDefaultSelectedInterval();
		/// <summary>
		/// Intersects the selection with the single range spanned by the inner visible intervals. A
		/// selection partly outside is trimmed, and one fully outside becomes empty.
		/// </summary>
		protected virtual DateTimeRange IntersectWithVisibleIntervalsCore(DateTimeRange selection) {
			DateTimeRange visibleInterval = GetVisibleRange();
			return visibleInterval.Intersect(selection);
		}
		protected DateTimeRange GetVisibleRange() {
			return InnerActualVisibleIntervals.Interval.ToDateTimeRange();
		}
		protected virtual void Initialize() {
			LayoutContext = CreateLayoutContext();
		}
		/// <summary>
		/// The owner is cast directly, so attaching to an owner that is not a SchedulerControl
		/// throws InvalidCastException.
		/// </summary>
		protected override void OnAttached() {
			base.OnAttached();
			Scheduler = (SchedulerControl)Owner;
		}
		/// <summary>
		/// The scheduler's collections are cleared while Scheduler is still set, since the
		/// reference is null afterwards. The base detach runs last.
		/// </summary>
		protected override void OnDetaching() {
			Scheduler.InnerVisibleIntervals = null;
			Scheduler.VisibleIntervals = null;
			Scheduler = null;
			base.OnDetaching();
		}
		protected abstract TimeIntervalCollection CreateInnerVisibleIntervals();
		/// <summary>
		/// Gives the scheduler a fresh inner collection and disposes any previous binding. A new
		/// one-way binding then converts each TimeInterval into a DateTimeRange in an observable
		/// mirror. The scheduler's public VisibleIntervals is a read-only wrapper over that mirror,
		/// so outside code cannot edit it.
		/// </summary>
		protected virtual void InitVisibleIntervals() {
			Scheduler.InnerVisibleIntervals = CreateInnerVisibleIntervals();
			var observableIntervals = new ObservableCollection<DateTimeRange>();
			if(visibleIntervalsBinding != null) {
				visibleIntervalsBinding.Dispose();
			}
			visibleIntervalsBinding = CollectionBindingHelper.BindOneWay<DateTimeRange, TimeInterval>(observableIntervals,
				x => x.ToDateTimeRange(),
				InnerActualVisibleIntervals, false, true);
			Scheduler.VisibleIntervals = new ReadOnlyObservableCollection<DateTimeRange>(observableIntervals);
		}
		/// <summary>
		/// A no-op while detached, so property changes made before attachment are not queued.
		/// </summary>
		protected void QueueOrRunApplyChanges(SchedulerChangeType actions) {
			if(Scheduler != null)
				Scheduler.QueueOrRunApplyChanges(actions);
		}
		/// <summary>
		/// Acts only on activation while attached; deactivation does nothing here. ActiveView is
		/// assigned after the interval collections exist, so work triggered by the switch finds
		/// them ready.
		/// </summary>
		protected virtual void OnIsActiveChanged(bool oldValue, bool newValue) {
			if(!newValue || Scheduler == null)
				return;
			InitVisibleIntervals();
			Scheduler.ActiveView = this;
		}
		/// <summary>
		/// Pushes the new index to the visual data under the index locker. When the change came
		/// from SetFirstVisibleResourceIndex the lock is already held, so nothing is pushed back.
		/// </summary>
		protected virtual void OnFirstVisibleResourceIndexChanged(object oldValue, object newValue) {
			if(VisualData == null) return;
			FirstVisibleResourceIndexLocker.DoLockedActionIfNotLocked(() => 
				VisualData.SetFirstVisibleResourceIndex());
		}
		/// <summary>
		/// Used by the visual data through IViewBase. The property is set under the lock, so its
		/// change handler does not call back into the visual data.
		/// </summary>
		protected virtual void SetFirstVisibleResourceIndex(double value) {
			FirstVisibleResourceIndexLocker.DoLockedActionIfNotLocked(() =>
				FirstVisibleResourceIndex = value);
		}
		/// <summary>
		/// The caller must dispose the result to restore clipping. Until then,
		/// CoerceSelectedInterval keeps rounded selections that reach outside the visible span.
		/// </summary>
		protected internal IDisposable LockSelectionIntersectionWithVisibleInterval() { 
			return validateSelectionByVisibleIntervalLocker.Lock();
		}
		/// <summary>
		/// Each of the following lookups returns a fallback when detached: a white brush schema, a
		/// new label or status item, a new resource, or index -1. A null id or resource gets the
		/// same fallback.
		/// </summary>
		ResourceBrushSchema IViewBase.FindResourceBrushSchema(ResourceItem resource) {
			return Scheduler != null ?
				Scheduler.FindResourceBrushSchema(resource) :
				new ResourceBrushSchema(Colors.White);
		}
		AppointmentLabelItem IViewBase.GetLabelById(object id) {
			return Scheduler != null && id != null ? Scheduler.LabelItems.GetById(id) : new AppointmentLabelItem();
		}
		AppointmentStatusItem IViewBase.GetStatusById(object id) {
			return Scheduler != null && id != null ? Scheduler.StatusItems.GetById(id) : new AppointmentStatusItem();
		}
		/// <summary>
		/// An unknown id on an attached scheduler gives the shared empty placeholder. A detached
		/// view or null id gives a new ResourceItem instead.
		/// </summary>
		ResourceItem IViewBase.GetResourceById(object id) {
			return Scheduler != null && id != null ? Scheduler.ResourceItems.GetById(id) ?? ResourceItemEmpty.Resource : new ResourceItem();
		}
		int IViewBase.GetResourceIndex(ResourceItem resource) { 
			return Scheduler != null && resource != null ? Scheduler.ResourceItems.IndexOf(resource) : -1;
		}
		/// <summary>
		/// Unlike the lookups above, these two dereference Scheduler without a check and require an
		/// attached view.
		/// </summary>
		bool IViewBase.IsAppointmentSelected(AppointmentItem appointment) {
			return Scheduler.AppointmentSelectionController.IsAppointmentSelected(appointment);
		}
		void IViewBase.CloseInplaceEditor() {
			Scheduler.InplaceEditorController.Close();
		}
		/// <summary>
		/// The interface calls forward to protected virtual methods, so subclasses can change view
		/// switching without reimplementing the interface.
		/// </summary>
		void IViewBase.SwitchToPrevView() {
			SwitchToPrevView();
		}
		void IViewBase.SwitchToNextView() {
			SwitchToNextView();
		}
		protected virtual void SwitchToNextView() {
			Scheduler.SwitchToNextView();
		}
		protected virtual void SwitchToPrevView() {
			Scheduler.SwitchToPrevView();
		}
		protected internal abstract bool CanZoomIn();
		protected internal abstract bool CanZoomOut();
		ILayoutContext IViewBase.CreateDragResizeLayoutContext() {
			return CreateDragResizeLayoutContext();
		}
		internal abstract void RecreateVisualData();
		/// <summary>
		/// Routed through the protected method so the same lock guards this entry point.
		/// </summary>
		void IViewBase.SetFirstVisibleResourceIndex(double value) {
			SetFirstVisibleResourceIndex(value);
		}
	}
}
