/*
 * Drives appointment drag-and-drop in the scheduler, both for drags that start inside the control
 * and for items dragged in from outside. A drag runs in this order: initialize, start, repeated
 * continue, then Drop or ForceDrop. For internal drags, CommitChanges finishes the operation once
 * DoDragDrop returns. The context and calculator fields hold per-drag state; every phase checks
 * them, and Clear nulls them, so later calls do nothing until the next initialize. The flags
 * undoChanges, canFinish and hasInternalDrop record how the drag ended and decide whether
 * CommitChanges applies, undoes or skips the result.
 */
namespace DevExpress.Xpf.Scheduling.Internal {
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Linq;
    using System.Collections.ObjectModel;
    using DevExpress.Mvvm;
    using DevExpress.Utils;
    using DevExpress.Xpf.Scheduling.VisualData;
    using DevExpress.Xpf.Scheduling.Input;

    class AppointmentDragBehavior {
        readonly SchedulerControl scheduler;

        /// <summary>
        /// Per-drag state: view models, allowed and current effects, and the hovered cell. It is
        /// null outside a drag.
        /// </summary>
        AppointmentDragContext context;
        AppointmentDragCalculatorBase calculator;
        bool canDrag;
        /// <summary>
        /// False while the drag context menu is open after a drop, so CommitChanges skips and the
        /// menu's outcome (ForceDrop or OnContextMenuClosed) decides.
        /// </summary>
        bool canFinish;
        /// <summary>
        /// When true, CommitChanges reverts instead of applying. Each phase sets it back to true,
        /// and only a Drop that passes every check clears it.
        /// </summary>
        bool undoChanges;
        /// <summary>
        /// Set only by Drop inside this control. It tells a move that left the control apart from
        /// one dropped back into it.
        /// </summary>
        bool hasInternalDrop;

        public AppointmentDragBehavior(SchedulerControl scheduler) {
            Guard.ArgumentNotNull(scheduler, "scheduler");

            this.scheduler = scheduler;
        }

        internal AppointmentDragContext Context { get { return context; } }
        internal AppointmentDragCalculatorBase Calculator { get { return calculator; } }

        internal SchedulerControl Scheduler { get { return scheduler; } }
        IViewVisualData ViewVisualData { get { return scheduler.ActiveView.VisualData; } }
        AppointmentItemChangeHelper ChangeHelper { get { return scheduler.AppointmentChangeHelper; } }
        AppointmentItemOperationHelper OperationHelper { get { return scheduler.AppointmentOperationHelper; } }
        AppointmentItemSelectionController SelectionController { get { return scheduler.AppointmentSelectionController; } }
        IViewBase ActiveView { get { return Scheduler.ActiveView; } }

        #region Initialize
        /// <summary>
        /// Validates the pressed appointment, the effects and the pressed cell. Allowed effects
        /// must include Move or Copy, and start effects must be a non-None subset of them. On
        /// failure it returns false without touching the current context.
        /// </summary>
        internal bool InternalInitialize(AppointmentItem pressedAppointment, ISchedulerHitInfo pressedCellHitInfo, DragDropEffects allowedEffects, DragDropEffects startEffects, bool showContextMenu, AppointmentDragCalculatorBase calculator) {
            canDrag = CanInternalInitialize(pressedAppointment, allowedEffects, startEffects, pressedCellHitInfo);
            if (!canDrag)
                return false;

            hasInternalDrop = false;
            canFinish = true;
            context = CreateContext(false, allowedEffects, startEffects, showContextMenu);
            ChangeHelper.Clear();
            // The pressed appointment is added first, so it is ViewModels[0].
            AddViewModel(pressedAppointment);
            // When resource distance is not kept, every other selected appointment takes the
            // pressed appointment's resource, so the whole selection lands in one resource.
            if (!Scheduler.KeepResourceDistanceOnAppointmentDrag) {
                ResourceItem resource = ((IViewBase)Scheduler.ActiveView).GetResourceById(pressedAppointment.ResourceId);
                foreach (AppointmentItem appointment in Scheduler.SelectedAppointments) {
                    if (object.ReferenceEquals(pressedAppointment, appointment))
                        continue;
                    AddViewModel(appointment, resource);
                }
            } else {
                foreach (AppointmentItem appointment in Scheduler.SelectedAppointments) {
                    if (object.ReferenceEquals(pressedAppointment, appointment))
                        continue;
                    AddViewModel(appointment);
                }
            }
                
            this.calculator = calculator;
            context.PrimaryCellHitInfo = pressedCellHitInfo;
            // Only internal drags initialize the calculator here; external drags wait for
            // StartExternalDrag, which supplies the target cell.
            this.calculator.InternalInitialize(context);
            return true;
        }
        /// <summary>
        /// Same effect checks as the internal path, but with no cell check. An empty sequence
        /// yields a context with no view models.
        /// </summary>
        internal bool ExternalInitialize(IEnumerable<AppointmentItem> appointments, DragDropEffects allowedEffects, DragDropEffects startEffects, bool showContextMenu, AppointmentDragCalculatorBase calculator) {
            canDrag = CanExternalInitialize(appointments, allowedEffects, startEffects);
            if (!canDrag)
                return false;

            hasInternalDrop = false;
            canFinish = true;
            ChangeHelper.Clear();
            context = CreateContext(true, allowedEffects, startEffects, showContextMenu);
            foreach (AppointmentItem appointment in appointments)
                AddViewModel(appointment);

            this.calculator = calculator;
            return true;
        }
        #endregion

        internal void StartInternalDrag(IDataObject data) {
            // Stays true unless Drop succeeds during DoDragDrop, so a drag that is cancelled or
            // leaves the control is undone in CommitChanges.
            undoChanges = true;
            hasInternalDrop = false;

            canDrag = IsContextValid() && IsCalculatorValid();
            if (!canDrag)
                return;

            // The data object must carry an IEnumerable<AppointmentItem>, and the cached start
            // effects must still be valid.
            canDrag = CanStart(data);
            if(!canDrag) {
                CacheDragDropEffects(DragDropEffects.None);
                return;
            }

            // Editing is switched off for the blocking drag loop; Clear switches it back on.
            SetDataManipulationAllowed(false);
            MarkAppointmentsForDrag(context.CurrentEffects);
            // DoDragDrop blocks until the drag ends, and its resulting effect goes straight into
            // CommitChanges.
            CommitChanges(StartInternalDragCore(data));
        }
        internal void StartExternalDrag(ISchedulerHitInfo cellHitInfo) {
            undoChanges = true;

            canDrag = IsContextValid() && IsCalculatorValid();
            if (!canDrag)
                return;

            context.PrimaryCellHitInfo = cellHitInfo;
            // The calculator's result decides whether the external drag can proceed at all.
            canDrag = calculator.ExternalInitialize(context);
            if (!canDrag)
                return;

            if(Scheduler.IsDataManipulationAllowed)
                SetDataManipulationAllowed(false);
        }

        /// <summary>
        /// Returns false only when there is no drag or no layout context. A rejected position still
        /// returns true after AbortDragDrop hides the previews and caches None.
        /// </summary>
        internal bool ContinueDrag(ISchedulerHitInfo cellHitInfo, ILayoutContext layoutContext, DragDropEffects continueEffects) {
            undoChanges = true;
            hasInternalDrop = false;

            canDrag = IsContinueValid(layoutContext);
            if (!canDrag)
                return false;

            DragDropEffects previousEffects = context.CurrentEffects;
            CacheDragDropEffects(continueEffects);
            canDrag = CanContinue(cellHitInfo);
            if (!canDrag) {
                AbortDragDrop();
                return true;
            }
            // Internal drags re-mark the source appointments only when the effect changed, for
            // example from Move to Copy.
            if (!context.IsExternalDragDrop && previousEffects != context.CurrentEffects)
                MarkAppointmentsForDrag(context.CurrentEffects);

            // The layout is cleared and its visible-appointment cache rebuilt before previews are
            // drawn for the new cell.
            UpdateLayoutContext(layoutContext);
            ClearDragAppointments();
            CreateDragAppointments(layoutContext);

            return true;
        }
        internal void Drop() {
            hasInternalDrop = true;

            // Fails when effects or cell are invalid or the context reports all conflicts;
            // undoChanges is set true.
            if (!IsContextValid() || !IsCalculatorValid() || !CanDrop()) {
                undoChanges = true;
                ClearDragAppointments();
                return;
            }

            // The drop is deferred to the menu. canFinish false makes CommitChanges skip.
            // undoChanges false lets OnContextMenuClosed restore the selection if the menu closes
            // without ForceDrop.
            if (context.ShowContextMenu) {
                ClearDragAppointments();
                canFinish = false;
                undoChanges = false;
                OpenAppointmentDragContextMenu();
            } else {
                canFinish = true;
                // An AppointmentDrop handler can veto the drop through Allow.
                if (!CanDropFromEvent(CreateDragDropArgs())) {
                    AbortDragDrop();
                    return;
                }
                undoChanges = false;
            }
        }
        internal void CacheDragDropEffects(DragDropEffects effects) {
            context.CurrentEffects = effects;
        }

        internal void ClearDragAppointments() {
            ViewVisualData.ClearDragAppointments();
        }
        internal virtual void OpenAppointmentDragContextMenu() {
            scheduler.OpenAppointmentDragContextMenu();
        }
        internal virtual DragDropEffects StartInternalDragCore(IDataObject data) {
            return scheduler.DoDragDrop(data, context.AllowedEffects);
        }

        /// <summary>
        /// If ForceDrop already ran, Clear has nulled the context and this returns at once.
        /// Otherwise the pending internal drag is abandoned: selection restored, marks removed,
        /// state cleared.
        /// </summary>
        internal void OnContextMenuClosed() {
            if (!IsContextValid() || !IsCalculatorValid())
                return;
            if (!canFinish && !undoChanges && !context.IsExternalDragDrop) {
                Restore();
                MarkAppointmentsForDrag(DragDropEffects.None);
                Clear();
            }
        }
        /// <summary>
        /// Completes a deferred drop with the chosen effect, for example from the context menu,
        /// then puts the mouse handler back in its default state.
        /// </summary>
        internal void ForceDrop(DragDropEffects dropEffects) {
            if (context.IsExternalDragDrop)
                ForceExternalDrop(dropEffects);
            else
                ForceInternalDrop(dropEffects);
            Scheduler.MouseHandler.SwitchToDefaultState();
        }
        void ForceExternalDrop(DragDropEffects dropEffects) {
            canFinish = true;
            CacheDragDropEffects(dropEffects);
            // Nothing is created when the effect is None or the drop event vetoes it; the drag is
            // just cleared.
            if (dropEffects != DragDropEffects.None && CanDropFromEvent(CreateDragDropArgs())) {
                ForceCalculateEditedAppointments(dropEffects, true);
                SelectAppointments(calculator.GetChangedAppointments(context));
            }
            Clear();
        }
        void ForceInternalDrop(DragDropEffects dropEffects) {
            canFinish = true;
            CacheDragDropEffects(dropEffects);

            // A None effect or a vetoed drop keeps the originals and reselects them.
            if (dropEffects == DragDropEffects.None || !CanDropFromEvent(CreateDragDropArgs())) {
                MarkAppointmentsForDrag(DragDropEffects.None);
                Restore();
            }
            else {
                MarkAppointmentsForDrag(DragDropEffects.None);
                // Computes the edited appointments before they are read back for selection.
                ForceCalculateEditedAppointments(dropEffects, false);
                IList<AppointmentItem> changedAppointments = calculator.GetChangedAppointments(context);
                SelectAppointments(changedAppointments);
                SelectCells(changedAppointments);
            }

            Clear();
        }

        void ForceCalculateEditedAppointments(DragDropEffects effects, bool isExternalDragDrop) {
            List<AppointmentDragResizeViewModel> appViewModels = context.ViewModels;
            for(int i = 0, count = appViewModels.Count; i < count; i++) {
                AppointmentDragResizeViewModel viewModel = appViewModels[i];
                // Copy makes each view model produce a copy; any other effect edits the
                // appointment itself.
                viewModel.CopyAppointment = effects == DragDropEffects.Copy;
                viewModel.IsExternalDragDrop = isExternalDragDrop;
                viewModel.ForceCalculateEditedAppointment();
            }
        }

        internal virtual void CommitChanges(DragDropEffects endEffects) {
            // Skips while the drag context menu is pending.
            if (!canFinish)
                return;

            if (undoChanges) {
                UndoChanges(endEffects);
                return;
            }

            ApplyChanges(endEffects);
        }

        void ApplyChanges(DragDropEffects endEffects) {
            if (context.IsExternalDragDrop)
                ApplyExternalChanges(endEffects);
            else
                ApplyInternalChanges(endEffects);
        }
        internal void UndoChanges(DragDropEffects endEffects) {
            if (context.IsExternalDragDrop)
                UndoExternalChanges(endEffects);
            else
                UndoInternalChanges(endEffects);
        }
        void ApplyInternalChanges(DragDropEffects endEffects) {
            CacheDragDropEffects(endEffects);

            // Changes are selected only when the drop happened inside this control. A None effect
            // or a drop elsewhere restores the original selection.
            if (endEffects != DragDropEffects.None && hasInternalDrop) {
                IList<AppointmentItem> changedAppointments = calculator.GetChangedAppointments(context);
                SelectAppointments(changedAppointments);
                SelectCells(changedAppointments);
            } else
                Restore();

            MarkAppointmentsForDrag(DragDropEffects.None);
            Clear();
        }
        void ApplyExternalChanges(DragDropEffects endEffects) {
            CacheDragDropEffects(endEffects);
            SelectAppointments(calculator.GetChangedAppointments(context));
            Clear();
        }

        internal void UndoInternalChanges(DragDropEffects endEffects) {
            CacheDragDropEffects(endEffects);

            // A Move that ended outside the control removes the originals when deletion is
            // permitted; otherwise they stay and are selected.
            if (endEffects == DragDropEffects.Move && !hasInternalDrop) {
                IEnumerable<AppointmentItem> appointments = context.ViewModels.Select(vm => vm.Appointment);

                if (OperationHelper.CanDeleteAppointments(appointments.ToList())) {
                    foreach (AppointmentItem appointment in appointments)
                        SchedulerAppointmentCrudHelper.RemoveAppointment(scheduler, appointment);
                }
                else
                    SelectAppointments(appointments);
            } else
                Restore();

            MarkAppointmentsForDrag(DragDropEffects.None);
            Clear();
        }
        void UndoExternalChanges(DragDropEffects endEffects) {
            CacheDragDropEffects(endEffects);
            Clear();
        }
        AppointmentDragContext CreateContext(bool isExternalDrag, DragDropEffects allowedEffects,
            DragDropEffects startEffects, bool showContextMenu) {
            return new AppointmentDragContext() {
                IsExternalDragDrop = isExternalDrag,
                AllowedEffects = allowedEffects,
                CurrentEffects = startEffects,
                Mode = Scheduler.AppointmentDragMode,
                ShowContextMenu = showContextMenu,
                AllowDragBetweenResources = isExternalDrag || Scheduler.AllowAppointmentDragBetweenResources,
            };
        }
        /// <summary>
        /// Registers the view model with the change helper, which Clear empties at the end of the
        /// drag.
        /// </summary>
        AppointmentDragResizeViewModel AddViewModel(AppointmentItem appointment) {
            AppointmentDragResizeViewModel viewModel = Scheduler.WindowsBehavior.CreateDragResizeViewModel(appointment);
            ChangeHelper.PopulateAppointment(viewModel);
            context.ViewModels.Add(viewModel);
            return viewModel;
        }
        void AddViewModel(AppointmentItem appointment, ResourceItem resource) {
            AppointmentDragResizeViewModel viewModel = AddViewModel(appointment);
            viewModel.Resource = resource;
        }

        /// <summary>
        /// Copy=1 and Move=2. With allowed Move|Copy (3), Copy passes since 3&amp;1==1, while
        /// Move|Link (6) fails since 3&amp;6==2. None always fails.
        /// </summary>
        bool AreEffectsValid(DragDropEffects allowedEffects, DragDropEffects effects) {
            return effects != DragDropEffects.None && (allowedEffects & effects) == effects; 
        }
        bool AreAllowedEffectsValid(DragDropEffects allowedEffects) {
            return allowedEffects.HasFlag(DragDropEffects.Move) || allowedEffects.HasFlag(DragDropEffects.Copy);
        }

        bool CanInternalInitialize(AppointmentItem primaryAppointment, DragDropEffects allowedEffects, DragDropEffects startEffects, ISchedulerHitInfo cellHitInfo) {
            return primaryAppointment != null && CanInitializeCore(allowedEffects, startEffects) && IsCellHitInfoValid(cellHitInfo);
        }
        bool CanExternalInitialize(IEnumerable<AppointmentItem> appointments, DragDropEffects allowedEffects, DragDropEffects startEffects) {
            return appointments != null && CanInitializeCore(allowedEffects, startEffects);
        }
        bool CanInitializeCore(DragDropEffects allowedEffects, DragDropEffects startEffects) {
            return AreAllowedEffectsValid(allowedEffects) && AreEffectsValid(allowedEffects, startEffects);
        }
        bool IsContextValid() {
            return context != null;
        }
        bool IsCalculatorValid() {
            return calculator != null;
        }
        bool CanStart(IDataObject data) {
            return GetDataPresent(data) && AreEffectsValid(context.AllowedEffects, context.CurrentEffects);
        }
        bool IsContinueValid(ILayoutContext layoutContext) {
            return IsContextValid() && IsCalculatorValid() && layoutContext != null;
        }
        /// <summary>
        /// Only time cells or the all-day area count, and never an EmptySelectableInterval.
        /// </summary>
        bool IsCellHitInfoValid(ISchedulerHitInfo cellInfo) {
            if (cellInfo == null)
                return false;
            SchedulerHitTestType hitType = cellInfo.HitTestType; 
            return (hitType == SchedulerHitTestType.AllDayArea || hitType == SchedulerHitTestType.Cell) && !(cellInfo.ViewModel is EmptySelectableInterval);
        }
        bool GetDataPresent(IDataObject data) {
            return data.GetDataPresent(typeof(IEnumerable<AppointmentItem>));
        }
        bool CanContinue(ISchedulerHitInfo cellHitInfo) {
            if (!AreEffectsValid(context.AllowedEffects, context.CurrentEffects) || !IsCellHitInfoValid(cellHitInfo))
                return false;

            // Stored before Calculate so the calculator and the event args see the hovered cell.
            // The AppointmentDrag handler can veto through Allow.
            context.PrimaryCellHitInfo = cellHitInfo;
            return Calculator.Calculate(context, ActiveView.BaseTimeScale, ActiveView.VisibleResources) && CanDragFromEvent(CreateDragDropArgs());
        }

        bool CanDrop() {
            return AreEffectsValid(context.AllowedEffects, context.CurrentEffects) && IsCellHitInfoValid(context.PrimaryCellHitInfo) && !context.HasAllConflicts;
        }

        bool CanDragFromEvent(AppointmentItemDragDropEventArgs args) {
            Scheduler.RaiseAppointmentDrag(args);
            return args.Allow;
        }
        bool CanDropFromEvent(AppointmentItemDragDropEventArgs args) {
            Scheduler.RaiseAppointmentDrop(args);
            return args.Allow;
        }

        /// <summary>
        /// The first changed appointment starts a cell selection in the target cell's resource, and
        /// the others extend it.
        /// </summary>
        void SelectCells(IList<AppointmentItem> appointments) {
            if (appointments == null || appointments.Count == 0)
                return;

            ISchedulerHitInfo cellHitInfo = context.PrimaryCellHitInfo;
            if (cellHitInfo == null)
                return;
            ISelectableInterval cellViewModel = cellHitInfo.ViewModel;

            ResourceItem resource = cellViewModel.Resource;
            var selection = GetSelection(appointments[0], cellViewModel);
            StartSelection(selection, resource);

            // Starts at 1 because index 0 began the selection. Changed appointment j is paired
            // with view model j, and those with conflicts are skipped.
            for (int i = appointments.Count, j = 1; j < i; j++) {
                if (context.ViewModels[j].HasConflicts)
                    continue;
                ContinueSelection(GetSelection(appointments[j], cellViewModel));
            }
        }
        bool StartSelection(DateTimeRange selection, ResourceItem resource) {
            return selection != DateTimeRange.Empty && Scheduler.CellSelectionController.SetSelection(selection, resource);
        }
        void ContinueSelection(DateTimeRange selection) {
            if (selection != DateTimeRange.Empty)
                Scheduler.CellSelectionController.ContinueSelection(selection, false);
        }
        /// <summary>
        /// Month and all-day cells select the whole cell interval; time cells select the
        /// appointment's own interval.
        /// </summary>
        DateTimeRange GetSelection(AppointmentItem appointment, ISelectableInterval cellViewModel) {
            if (cellViewModel is MonthCellViewModel || cellViewModel is AllDayCellViewModel)
                return cellViewModel.Interval;
            return appointment.Interval.ToDateTimeRange();
        }

        /// <summary>
        /// Reselects the dragged source appointments.
        /// </summary>
        void Restore() {
            SelectAppointments(context.ViewModels.Select(vm => vm.Appointment));
        }
        /// <summary>
        /// Hides the previews and caches None; undoChanges true makes the next commit revert.
        /// </summary>
        void AbortDragDrop() {
            undoChanges = true;
            CacheDragDropEffects(DragDropEffects.None);
            ClearDragAppointments();
        }

        void CreateDragAppointments(ILayoutContext layoutContext) {
            ViewVisualData.CreateDragAppointments(layoutContext, context);
        }

        void UpdateLayoutContext(ILayoutContext layoutContext) {
            layoutContext.Clear();
            layoutContext.UpdateVisibleAppointmentsCache();
        }

        /// <summary>
        /// Needs PrimaryCellHitInfo to be set. The read-only wrapper is over the live view model
        /// list, and copy is reported only when the current effect is exactly Copy.
        /// </summary>
        AppointmentItemDragDropEventArgs CreateDragDropArgs() {
            ReadOnlyCollection<AppointmentDragResizeViewModel> vms = new ReadOnlyCollection<AppointmentDragResizeViewModel>(context.ViewModels);

            var cell = context.PrimaryCellHitInfo.ViewModel;
            return new AppointmentItemDragDropEventArgs(vms, cell.Interval, cell.Resource, context.IsExternalDragDrop, context.CurrentEffects == DragDropEffects.Copy);
        }
        void SelectAppointments(IEnumerable<AppointmentItem> appointments) {
            SelectionController.SelectAppointments(appointments);
        }
        void SetDataManipulationAllowed(bool value) {
            scheduler.IsDataManipulationAllowed = value;
        }
        void MarkAppointmentsForDrag(DragDropEffects effects) {
            ViewVisualData.MarkAppointmentsForDrag(effects);
        }
        /// <summary>
        /// Resets everything. canFinish false makes any later CommitChanges return without acting.
        /// </summary>
        void Clear() {
            ClearDragAppointments();
            SetDataManipulationAllowed(true);
            ChangeHelper.Clear();
            context = null;
            calculator = null;
            canDrag = false;
            canFinish = false;
            hasInternalDrop = false;
            undoChanges = true;
        }
    }
}
