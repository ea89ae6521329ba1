/*
 * Wires the scheduler's template root to keyboard, mouse and drag input, and reacts to changes of
 * its properties. Input events from the root element are forwarded to KeyboardBehavior and
 * mouseHandler. The property handlers update ActiveView and queue a change through
 * QueueOrRunApplyChanges, often grouped inside ActionQueue.Batch. LimitIntervalCalculator is set
 * by CoerceStart and cleared once the coercion is finished. While it is set, the other limit-aware
 * entry points skip their work. The flags lockActiveViewChanged and lockViewsCollectionChanged
 * stop the ActiveView, ActiveViewIndex and Views handlers from re-entering each other.
 * OnInitialized runs InitViews before InitDataSource, and handlers that check IsInitialized do
 * nothing until then.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Internal;
using DevExpress.Xpf.Core;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Input;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.Utils;
using DevExpress.Xpf.Scheduling.Visual;
using DevExpress.Xpf.Scheduling.Native;
using DevExpress.Mvvm.Native;
using DevExpress.XtraScheduler.Native;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Utils.About;

namespace DevExpress.Xpf.Scheduling {
	public partial class SchedulerControl : SchedulerControlBase, ITimeZoneHost, IAppointmentFlyoutProvider {
		/// <summary>
		/// Any exception thrown by the WPF drag loop is swallowed and reported as
		/// DragDropEffects.None, so the caller treats it as a drop that did not happen.
		/// </summary>
		protected internal DragDropEffects DoDragDrop(IDataObject data, DragDropEffects allowedEffects) {
			try {
				return DragDrop.DoDragDrop(schedulerRoot, data, allowedEffects);
			} catch {
				return DragDropEffects.None;
			}
		}
		/// <summary>
		/// Handlers are removed from the previous root before the template is re-applied, so a
		/// discarded root no longer routes input here. If the template has no PART_Root element, no
		/// input handlers are attached.
		/// </summary>
		public override void OnApplyTemplate() {
			if (schedulerRoot != null)
				UnsubscribeMouseEvents(schedulerRoot);
			base.OnApplyTemplate();
			schedulerRoot = GetTemplateChild("PART_Root") as FrameworkElement;
			if (schedulerRoot != null)
				SubscribeMouseEvents(schedulerRoot);
		}
		/// <summary>
		/// Both capture helpers need the template to be applied first, because schedulerRoot is
		/// dereferenced without a null check.
		/// </summary>
		internal void SchedulerRootCaptureMouse() {
			schedulerRoot.CaptureMouse();
		}
		internal void SchedulerRootReleaseMouseCapture() {
			schedulerRoot.ReleaseMouseCapture();
		}
		protected virtual AppointmentItemSelectionController CreateAppointmentSelectionController() {
			return new AppointmentItemSelectionController(AllowAppointmentMultiSelect, this);
		}
		protected virtual CellSelectionController CreateCellSelectionController() {
			return new CellSelectionController(this);
		}
		/// <summary>
		/// When focus lands anywhere inside the control, it is moved to the root element so that
		/// its preview key handlers see the keys. An active inplace editor keeps focus so the user
		/// can type, and nothing moves while KeepFocusLocker is locked.
		/// </summary>
		protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e) {
			base.OnGotKeyboardFocus(e);
			if (KeepFocusLocker.IsLocked) return;
			if (IsKeyboardFocusWithin) {
				if (InplaceEditorController.InplaceEditorViewModel == null || !InplaceEditorController.InplaceEditorViewModel.IsActive)
					schedulerRoot.Focus();
			}
		}
		protected void OnIsDataManipulationAllowedChanged(bool oldValue, bool newValue) {
			RaiseIsDataManipulationAllowedChanged(oldValue, newValue);
		}
		protected void OnRemindersCheckIntervalChanged(TimeSpan oldValue, TimeSpan newValue) {
			RemindersController.SetTimerInterval(newValue);
		}
		protected override void OnInitialized(EventArgs e) {
			base.OnInitialized(e);
			InitViews();
			InitDataSource();
		}
		/// <summary>
		/// Indices past the base children map into visualChildrenList. For example, with 2 base
		/// children, index 3 returns visualChildrenList[1].
		/// </summary>
		protected override System.Windows.Media.Visual GetVisualChild(int index) {
			if (index < base.VisualChildrenCount)
				return base.GetVisualChild(index);
			return visualChildrenList[index - base.VisualChildrenCount];
		}
		/// <summary>
		/// Moves one view forward and stops at the last one without wrapping. With the five default
		/// views, index 4 stays at 4.
		/// </summary>
		protected internal virtual void SwitchToNextView() {
			if (ActiveViewIndex == Views.Count - 1)
				return;
			ActiveViewIndex++;
		}
		protected internal virtual void SwitchToPrevView() {
			if (ActiveViewIndex == 0)
				return;
			ActiveViewIndex--;
		}
		/// <summary>
		/// Stops and unhooks the current-time timer that OnLoaded created. It then runs once for
		/// each appointment window open at unload, and each pass closes whichever entry is
		/// currently last.
		/// </summary>
		void OnUnloaded(object sender, RoutedEventArgs e) {
			if (!DesignerProperties.GetIsInDesignMode(this) && currentTimeTimer != null) {
				currentTimeTimer.Stop();
				currentTimeTimer.Tick -= OnCurrentTimeTimer;
				currentTimeTimer = null;
			}
			int count = this.WindowsBehavior.OpenAppointmentWindows.Count();
			for (int i = count; i > 0; i--) {
				this.WindowsBehavior.OpenAppointmentWindows.Last().Value.Close();
			}
		}
		/// <summary>
		/// A 30-second DispatcherTimer refreshes the current-time display. A new timer is created
		/// on each load and dropped on unload, and none is created in design mode.
		/// </summary>
		void OnLoaded(object sender, RoutedEventArgs e) {
			if (DesignerProperties.GetIsInDesignMode(this)) return;
			currentTimeTimer = new DispatcherTimer();
			currentTimeTimer.Interval = TimeSpan.FromSeconds(30);
			currentTimeTimer.Tick += OnCurrentTimeTimer;
			currentTimeTimer.Start();
		}
		/// <summary>
		/// Only visual data of type ViewVisualData is refreshed; any other kind is skipped.
		/// </summary>
		void OnCurrentTimeTimer(object sender, EventArgs e) {
			var visualData = ActiveView.VisualData as ViewVisualData;
			if (visualData != null)
				visualData.UpdateCurrentTime();
		}
		/// <summary>
		/// Each change to the triggered reminders collection opens the reminders window, but only
		/// if the command exists and can run now.
		/// </summary>
		void OnTriggeredRemindersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			if (Commands.ShowRemindersWindowCommand == null || !Commands.ShowRemindersWindowCommand.CanExecute(null))
				return;
			Commands.ShowRemindersWindowCommand.Execute(null);
		}
		/// <summary>
		/// Replays the data source hookup here, because OnDataSourceChanged ignores calls made
		/// before IsInitialized is true.
		/// </summary>
		void InitDataSource() {
			if (DataSource != null)
				OnDataSourceChanged(null, DataSource);
		}
		/// <summary>
		/// Every handler except MouseEnter and MouseLeave uses the preview (tunneling) event, so
		/// the scheduler sees input before the child elements inside the template do.
		/// </summary>
		void SubscribeMouseEvents(UIElement layer) {
			layer.PreviewKeyDown += OnSchedulerKeyDown;
			layer.PreviewTextInput += OnSchedulerTextInput;
			layer.PreviewMouseMove += OnSchedulerMouseMove;
			layer.PreviewMouseDown += OnSchedulerMouseDown;
			layer.PreviewMouseUp += OnSchedulerMouseUp;
			layer.PreviewMouseWheel += OnSchedulerMouseWheel;
			layer.MouseLeave += OnSchedulerMouseLeave;
			layer.MouseEnter += OnSchedulerMouseEnter;
			layer.PreviewDragEnter += OnSchedulerDragEnter;
			layer.PreviewDragOver += OnSchedulerDragOver;
			layer.PreviewDragLeave += OnSchedulerDragLeave;
			layer.PreviewDrop += OnSchedulerDrop;
			layer.PreviewQueryContinueDrag += OnSchedulerQueryContinueDrag;
		}
		/// <summary>
		/// Must remove exactly the set of handlers that SubscribeMouseEvents adds.
		/// </summary>
		void UnsubscribeMouseEvents(UIElement layer) {
			layer.PreviewKeyDown -= OnSchedulerKeyDown;
			layer.PreviewTextInput -= OnSchedulerTextInput;
			layer.PreviewMouseMove -= OnSchedulerMouseMove;
			layer.PreviewMouseDown -= OnSchedulerMouseDown;
			layer.PreviewMouseUp -= OnSchedulerMouseUp;
			layer.PreviewMouseWheel -= OnSchedulerMouseWheel;
			layer.MouseLeave -= OnSchedulerMouseLeave;
			layer.MouseEnter -= OnSchedulerMouseEnter;
			layer.PreviewDragEnter -= OnSchedulerDragEnter;
			layer.PreviewDragOver -= OnSchedulerDragOver;
			layer.PreviewDragLeave -= OnSchedulerDragLeave;
			layer.PreviewDrop -= OnSchedulerDrop;
			layer.PreviewQueryContinueDrag -= OnSchedulerQueryContinueDrag;
		}
		/// <summary>
		/// Keys go to KeyboardBehavior first and are then also passed to mouseHandler.
		/// </summary>
		void OnSchedulerKeyDown(object sender, KeyEventArgs e) {
			if (KeyboardBehavior != null)
				KeyboardBehavior.OnKeyDown(e);
			mouseHandler.Do(x => x.OnKeyDown(e));
		}
		void OnSchedulerTextInput(object sender, TextCompositionEventArgs e) {
			if (KeyboardBehavior != null)
				KeyboardBehavior.OnTextInput(e);
		}
		/// <summary>
		/// WPF raises DragLeave followed by DragEnter when the pointer crosses between child
		/// elements. If a leave is still pending, this enter is treated as continued dragging over
		/// the control. Clearing the flag then cancels the deferred leave.
		/// </summary>
		void OnSchedulerDragEnter(object sender, DragEventArgs e) {
			if (isActualDragLeave)
				mouseHandler.Do(x => x.OnDragOver(e));
			else
				mouseHandler.Do(x => x.OnDragEnter(e));
			isActualDragLeave = false;
		}
		void OnSchedulerDrop(object sender, DragEventArgs e) {
			mouseHandler.Do(x => x.OnDragDrop(e));
		}
		/// <summary>
		/// Marking the event as handled stops the child elements from processing the drag-over
		/// themselves.
		/// </summary>
		void OnSchedulerDragOver(object sender, DragEventArgs e) {
			mouseHandler.Do(x => x.OnDragOver(e));
			e.Handled = true;
		}
		/// <summary>
		/// The leave is only recorded here and checked later on the dispatcher queue. If no
		/// DragEnter clears the flag before that queued action runs, the pointer really left, and
		/// OnDragLeave is forwarded.
		/// </summary>
		void OnSchedulerDragLeave(object sender, DragEventArgs e) {
			isActualDragLeave = true;
			Dispatcher.BeginInvoke(new Action(() => {
				if (isActualDragLeave) {
					mouseHandler.Do(x => x.OnDragLeave(e));
					isActualDragLeave = false;
				}
			}));
		}
		void OnSchedulerQueryContinueDrag(object sender, QueryContinueDragEventArgs e) {
			mouseHandler.Do(x => x.OnQueryContinueDrag(e));
		}
		void OnSchedulerMouseEnter(object sender, MouseEventArgs e) {
			mouseHandler.Do(x => OnMouseEnter(e));
		}
		void OnSchedulerMouseLeave(object sender, MouseEventArgs e) {
			mouseHandler.Do(x => OnMouseLeave(e));
		}
		void OnSchedulerMouseUp(object sender, MouseButtonEventArgs e) {
			mouseHandler.Do(x => x.OnMouseUp(e));
		}
		void OnSchedulerMouseWheel(object sender, MouseWheelEventArgs e) {
			mouseHandler.Do(x => x.OnMouseWheel(e));
		}
		void OnSchedulerMouseDown(object sender, MouseButtonEventArgs e) {
			mouseHandler.Do(x => x.OnMouseDown(e));
		}
		void OnSchedulerMouseMove(object sender, MouseEventArgs e) {
			mouseHandler.Do(x => x.OnMouseMove(e));
		}
		/// <summary>
		/// The engine is rebuilt first so that the appointment reload that follows uses the new
		/// zone. The view refresh is queued last.
		/// </summary>
		void OnTimeZoneChanged(TimeZoneInfo oldValue, TimeZoneInfo newValue) {
			UpdateTimeZones();
			RefreshData(RefreshDataKind.Appointments);
			QueueOrRunApplyChanges(SchedulerChangeType.ActiveViewChanged);
		}
		void UpdateTimeZones() {
			// A null TimeZone falls back to TimeZoneEngine.Local. The print adapter, if any, is
			// told about the new zone.
			TimeZoneInfo tz = this.TimeZone == null ? TimeZoneEngine.Local : this.TimeZone;
			TimeZoneEngine = new TimeZoneEngine { OperationTimeZone = tz };
			if (this.SchedulerPrintAdapter != null)
				this.SchedulerPrintAdapter.UpdateTimeZone();
		}
		void OnStartChanged(System.DateTime oldValue, System.DateTime newValue) {
			// Changes made before initialization are ignored; InitViews sets Start itself.
			if (!IsInitialized) return;
			startChangedLocker.DoLockedActionIfNotLocked(() => {
				if (ActiveView == null) return;
				// Coercion only runs when no coercion is already under way; assigning the
				// corrected Start re-enters this handler, which the locker ignores, so the
				// remaining steps run once with the corrected Start.
				if (HasLimitInterval && LimitIntervalCalculator == null) {
					DateTime correctStart = CoerceStart(Start);
					if (newValue != correctStart)
						Start = correctStart;
				}
				// The view now receives Start, which may have been corrected. The calculator that
				// CoerceStart cached is cleared so that the limit-aware handlers treat coercion as
				// finished.
				ActiveView.OnStartChanged(Start);
				LimitIntervalCalculator = null;
				ActiveView.Update(UpdateActions.UpdateIntervals);
				QueueOrRunApplyChanges(SchedulerChangeType.ControlStartChanged);
			});
		}
		/// <summary>
		/// The old source is detached before the new one is attached. The item manager's
		/// OccurrenceCache is shared with the new source's appointment manager, and the link to the
		/// old source is cut on detach.
		/// </summary>
		void OnDataSourceChanged(IDataSourceBase oldValue, IDataSourceBase newValue) {
			if (!IsInitialized) return;
			DataSource newDataSource = newValue as DataSource;
			DataSource oldDataSource = oldValue as DataSource;
			if (oldDataSource != null) {
				RemoveLogicalChildCore(oldDataSource);
				oldDataSource.Scheduler = null;
				appointmentItemManager.SourceObjectManager.OccurrenceCache = null;
				appointmentItemManager.SourceObjectManager = null;
				resourceItemManager.SourceObjectManager = null;
				labelItemManager.SourceObjectManager = null;
				statusItemManager.SourceObjectManager = null;
			}
			if (newDataSource != null) {
				AddLogicalChildCore(newDataSource);
				newDataSource.Scheduler = this;
				resourceItemManager.SourceObjectManager = newDataSource.ResourceSourceObjectManager;
				appointmentItemManager.SourceObjectManager = newDataSource.AppointmentSourceObjectManager;
				newDataSource.AppointmentSourceObjectManager.OccurrenceCache = appointmentItemManager.OccurrenceCache;
				labelItemManager.SourceObjectManager = newDataSource.LabelSourceObjectManager;
				statusItemManager.SourceObjectManager = newDataSource.StatusSourceObjectManager;
			}
		}
		void OnSelectedAppointmentsSourceChanged(IList oldValue, IList newValue) {
			appointmentSelectionController.SelectedAppointmentsSource = newValue;
		}
		/// <summary>
		/// Freezing the schemas makes them read-only Freezables. The cells are then invalidated so
		/// they redraw with the new brushes.
		/// </summary>
		void OnResourceBrushSchemasChanged(ResourceBrushSchemaCollection oldValue, ResourceBrushSchemaCollection newValue) {
			if (newValue != null)
				newValue.Freeze();
			if (ActiveView != null && ActiveView.VisualData != null)
				ActiveView.VisualData.InvalidateCells(true);
		}
		void OnGroupTypeChanged(SchedulerGroupType oldValue, SchedulerGroupType newValue) {
			UpdateActualGroupType(newValue);
			// Groups the resource update and the queued change into one batch.
			ActionQueue.Batch(() => {
				if (ActiveView != null)
					ActiveView.Update(UpdateActions.UpdateResources);
				QueueOrRunApplyChanges(SchedulerChangeType.ActiveViewChanged);
			});
		}
		/// <summary>
		/// Clamps the active index to the new collection size. For example, index 4 with 3 views
		/// becomes 2 and is set through SetCurrentValue. With an empty collection, Min(4, -1) = -1
		/// and Max(0, -1) = 0; GetViewByIndex then returns null, so the handler exits. An unchanged
		/// index calls the handler directly, because the view at that index may have been replaced.
		/// </summary>
		void OnViewsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			if (lockViewsCollectionChanged)
				return;
			if (!IsInitialized || ActiveViewIndex == -1)
				return;
			int correctIndex = Math.Max(0, Math.Min(ActiveViewIndex, views.Count - 1));
			if (ActiveViewIndex != correctIndex)
				this.SetCurrentValue(ActiveViewIndexProperty, correctIndex);
			else
				OnActiveViewIndexChanged(correctIndex, correctIndex);
		}
		void OnActiveViewIndexChanged(int oldValue, int newValue) {
			if (!IsInitialized) return;
			// Stops the ActiveView assignment below from looping back through OnActiveViewChanged
			// to set the index again. The finally block resets the flag on both the early return
			// and on exceptions.
			lockActiveViewChanged = true;
			try {
				ViewBase activeView = GetViewByIndex(newValue);
				if (activeView == null) return;
				ActionQueue.Batch(() => {
					ActiveView = activeView;
					SetViewIsSelected(GetViewByIndex(oldValue), activeView);
					// Starting the new view at the selection keeps the selected cells in sight
					// after the switch.
					if (!SelectedInterval.IsEmpty)
						Start = SelectedInterval.Start;
					ActiveView.Update(UpdateActions.UpdateIntervals | UpdateActions.UpdateResources);
					QueueOrRunApplyChanges(SchedulerChangeType.ActiveViewChanged);
				});
			} finally {
				lockActiveViewChanged = false;
			}
		}
		ViewBase GetViewByIndex(int index) {
			// An index out of range yields null instead of throwing. The range check uses views
			// and the read uses Views.
			if (index < 0 || index >= views.Count) return null;
			return Views[index];
		}
		void OnActiveViewChanged(ViewBase oldValue, ViewBase newValue) {
			if (!IsInitialized) return;
			if (lockActiveViewChanged) return;
			// A view that is not in views maps to index -1.
			int activeViewIndex = newValue == null ? -1 : views.IndexOf(newValue);
			SetViewIsSelected(oldValue, newValue);
			this.SetCurrentValue(ActiveViewIndexProperty, activeViewIndex);
		}
		/// <summary>
		/// ActiveViewChanged is raised even when neither IsActive flag actually changed.
		/// </summary>
		void SetViewIsSelected(ViewBase oldValue, ViewBase newValue) {
			if (oldValue != null && oldValue.IsActive)
				oldValue.IsActive = false;
			if (newValue != null && !newValue.IsActive)
				newValue.IsActive = true;
			RaiseActiveViewChanged();
		}
		void InitViews() {
			// The five default views are added while collection-change handling is locked, so no
			// index clamping runs during setup.
			if (views.Count == 0) {
				lockViewsCollectionChanged = true;
				views.Add(new DayView());
				views.Add(new WorkWeekView());
				views.Add(new WeekView());
				views.Add(new MonthView());
				views.Add(new TimelineView());
				lockViewsCollectionChanged = false;
			}
			// ActiveViewIndex takes precedence over ActiveView. IsActive flags left over from
			// markup are cleared first so that only the chosen view ends up active. When neither
			// is set, the first view is chosen.
			if (ActiveViewIndex != -1) {
				views.Where(v => v.IsActive).ForEach(v => v.IsActive = false);
				OnActiveViewIndexChanged(ActiveViewIndex, ActiveViewIndex);
			} else if (ActiveView != null)
				OnActiveViewChanged(ActiveView, ActiveView);
			else
				ActiveViewIndex = 0;
			if (ActiveView == null) return;
			ActiveView.UpdateVisibleIntervalsOnly();
			// Start is aligned with the first visible interval the view actually computed, and the
			// cell selection is then coerced into it.
			if (VisibleIntervals.Count > 0)
				this.SetCurrentValue(StartProperty, VisibleIntervals.First().Start);
			CellSelectionController.CoerceSelection();
		}
		void OnLimitIntervalChanged(DateTimeRange oldValue, DateTimeRange newValue) {
			// Does nothing while a coercion is under way. Otherwise CoerceStart creates the
			// calculator that the next line depends on.
			if (!IsInitialized || !HasLimitInterval || LimitIntervalCalculator != null) return;
			DateTime correctStart = CoerceStart(Start);
			DateTimeRange correctSelectedInterval = LimitIntervalCalculator.CoerceSelectedInterval(SelectedInterval);
			appointmentSelectionController.UpdateSelectedAppointmentsByInterval(LimitInterval.ToTimeInterval());
			// There are three cases: a start outside the limit updates both start and selection; a
			// selection outside it updates only the selection; otherwise the view refreshes with
			// the same start. Each branch clears the calculator.
			if (Start != correctStart) {
				UpdateStartAndCellSelection(correctStart, correctSelectedInterval);
				LimitIntervalCalculator = null;
			} else if (correctSelectedInterval != this.SelectedInterval) {
				UpdateCellSelection(correctSelectedInterval);
				LimitIntervalCalculator = null;
			} else {
				ActiveView.OnStartChanged(correctStart);
				LimitIntervalCalculator = null;
				ActiveView.Update(UpdateActions.UpdateIntervals);
				QueueOrRunApplyChanges(SchedulerChangeType.VisibleIntervalsChanged);
			}
		}
		internal void SetTodayStart(DateTime start) {
			// Without a limit, the view picks a valid start and interval itself. With a limit, the
			// coerced start is used together with the calculator's today range. The call is
			// skipped while another coercion holds the calculator.
			if (!HasLimitInterval) {
				DateTimeRange interval;
				DateTime validStart = ActiveView.GetValidTodayStart(start, out interval);
				UpdateStartAndCellSelection(validStart, interval);
			} else {
				if (LimitIntervalCalculator == null) {
					DateTime correctStart = CoerceStart(start);
					DateTimeRange todaySelectedInterval = LimitIntervalCalculator.CreateTodaySelectedRange();
					UpdateStartAndCellSelection(correctStart, todaySelectedInterval);
					LimitIntervalCalculator = null;
				}
			}
		}
		internal void ShiftStartAndCellSelection(DateTime start) {
			// Behaves like SetTodayStart, but keeps the selection shifted relative to the new
			// start rather than moved to today.
			if (!HasLimitInterval)
				ShiftStartAndCellSelectionCore(start);
			else {
				if (LimitIntervalCalculator == null) {
					DateTime correctStart = CoerceStart(start);
					DateTimeRange shiftedSelectedInterval = LimitIntervalCalculator.CreateShiftedSelectedRange(correctStart);
					UpdateStartAndCellSelection(correctStart, shiftedSelectedInterval);
					LimitIntervalCalculator = null;
				}
			}
		}
		internal bool CheckValidSelectedInterval(DateTimeRange selectedInterval) {
			// Uses a new calculator without storing it, so a coercion in progress is not
			// disturbed.
			return !HasLimitInterval || ActiveView.CreateLimitIntervalCalculator().CheckValidSelectedRange(selectedInterval);
		}
		internal void UpdateStartAndCellSelection(DateTime start, DateTimeRange selectedRange) {
			ActionQueue.Batch(() => {
				// The lock stops the selection from being clipped to the visible interval between
				// the Start change and the selection update.
				using (ActiveView.LockSelectionIntersectionWithVisibleInterval()) {
					UpdateStart(start);
					UpdateCellSelection(selectedRange);
				}
			});
		}
		internal void ShiftStartAndCellSelectionCore(DateTime start) {
			ActionQueue.Batch(() => {
				using (ActiveView.LockSelectionIntersectionWithVisibleInterval()) {
					// The shift is the whole days between the old and new visible starts, not
					// between the requested dates. This keeps the selection at the same spot in
					// the view after the view rounds the start.
					DateTime lastStart = VisibleIntervals.First().Start.Date;
					UpdateStart(start);
					// For example, if the visible start was day 3, and day 12 is requested but the
					// view rounds it to day 10, the selection moves by 7 days.
					UpdateCellSelection(CreateShiftedSelectionRange(ActiveView.CalculateVisibleInterval(start).Start.Date - lastStart));
				}
			});
		}
		internal void ShiftCellSelection(TimeSpan shift) {
			CellSelectionController.SetSelection(CreateShiftedSelectionRange(shift), SelectedResource);
		}
		internal DateTime CoerceStart(DateTime start) {
			// The calculator is stored as a side effect; each caller in this class clears it once
			// its update is finished.
			LimitIntervalCalculator = ActiveView.CreateLimitIntervalCalculator();
			return LimitIntervalCalculator.CoerceStart(start);
		}
		internal void UpdateStart(DateTime start) {
			// Freezing keeps the Start change from altering the current cell selection.
			CellSelectionController.FreezeSelectionWhileDo(() => Start = start);
		}
		internal void UpdateActiveViewIndex(int index) {
			CellSelectionController.FreezeSelectionWhileDo(() => ActiveViewIndex = index);
		}
		internal void UpdateCellSelection(DateTimeRange selectedRange) {
			CellSelectionController.SetSelection(selectedRange, this.SelectedResource);
		}
		DateTimeRange CreateShiftedSelectionRange(TimeSpan shift) {
			// Both ends move by the same amount, so the selection keeps its length.
			return new DateTimeRange(SelectedInterval.Start.Add(shift), SelectedInterval.End.Add(shift));
		}
		DateTimeRange CoerceLimitInterval(DateTimeRange value) {
			// An invalid limit is replaced by the full range, which leaves navigation
			// unrestricted.
			if (value.IsValid)
				return value;
			return NotificationTimeInterval.FullRange.ToDateTimeRange();
		}
		void OnAllowAppointmentMultiSelectChanged(bool oldValue, bool newValue) {
			AppointmentSelectionController.AllowAppointmentMultiSelect = newValue;
		}
		void OnAllowCellMultiSelectChanged(bool oldValue, bool newValue) {
			CellSelectionController.AllowMultiSelect = newValue;
		}
		void OnFirstDayOfWeekChanged(DayOfWeek oldValue, DayOfWeek newValue) {
			if (!IsInitialized)
				return;
			if (ActiveView == null)
				return;
			// Week boundaries move, so the visible intervals are recomputed before
			// FirstDayOfWeekChanged is raised.
			ActiveView.Update(UpdateActions.UpdateIntervals);
			QueueOrRunApplyChanges(SchedulerChangeType.VisibleIntervalsChanged);
			RaiseFirstDayOfWeekChanged();
		}
		void OnWorkDaysChanged(WeekDays oldValue, WeekDays newValue) {
			if (!IsInitialized)
				return;
			if (ActiveView == null)
				return;
			// Queues ActiveViewChanged instead of VisibleIntervalsChanged, unlike the
			// first-day-of-week handler.
			ActiveView.Update(UpdateActions.UpdateIntervals);
			QueueOrRunApplyChanges(SchedulerChangeType.ActiveViewChanged);
			RaiseWorkDaysChanged();
		}
		void OnWorkTimeChanged(TimeSpanRange oldValue, TimeSpanRange newValue) {
			RaiseWorkTimeChanged();
		}
		/// <summary>
		/// Each Raise method fires only if subscribers exist, and always passes EventArgs.Empty.
		/// </summary>
		void RaiseActiveViewChanged() {
			if (ActiveViewChanged != null)
				ActiveViewChanged(this, EventArgs.Empty);
		}
		void RaiseFirstDayOfWeekChanged() {
			if (FirstDayOfWeekChanged != null)
				FirstDayOfWeekChanged(this, EventArgs.Empty);
		}
		void RaiseWorkDaysChanged() {
			if (WorkDaysChanged != null)
				WorkDaysChanged(this, EventArgs.Empty);
		}
		void RaiseWorkTimeChanged() {
			if (WorkTimeChanged != null)
				WorkTimeChanged(this, EventArgs.Empty);
		}
	}
}
