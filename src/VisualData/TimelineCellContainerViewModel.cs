/*
 * Builds the timeline cell container for one resource: one cell and one pair per interval of the
 * main time scale, with each cell flagged as work time or not. Without a main scale, no pairs are
 * created, and cells and appointments are not rebuilt. Appointment layout uses the view's snap
 * mode, its minimum appointment width and this container's CellWidth, so a width change
 * invalidates appointments. As in month containers, the calculator's MaxIndexPositionByCells
 * drives the per-cell "more" buttons. The container starts visible in the Dirty state, and
 * CreateAppointments advances LayoutContextProcessed to Actual.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;
using System.Windows.Input;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling.VisualData {
    public class TimelineCellContainerViewModel : CellContainerViewModel<TimelineCellViewModel>, INavigationControlViewModel, IMoreButtonsControlViewModel {
        /// <summary>
        /// Passed to the calculators as the cell width.
        /// </summary>
        double cellWidth;
        double actualAppointmentsViewport;
        bool showBackNavigationButton;
        bool showNextNavigationButton;
        ICommand goBackCommand;
        ICommand goNextCommand;

        public TimelineCellContainerViewModel(ITimelineView view, TimeInterval interval, ResourceItem resource, double cellWidth)
            : base(view, interval, resource) {
            this.cellWidth = cellWidth;
            ((Panels.ISupportDataVirtualization)this).IsVisible = true;
            State = ContainerState.Dirty;
        }
        /// <summary>
        /// SetProperty runs OnCellWidthChanged only when the value actually changes.
        /// </summary>
        public double CellWidth { get { return cellWidth; } set { SetProperty(ref cellWidth, value, () => CellWidth, OnCellWidthChanged); } }
        /// <summary>
        /// This property and the three below notify through SetProperty; nothing in this class
        /// assigns them.
        /// </summary>
        public bool ShowBackNavigationButton { 
            get {
                return showBackNavigationButton;
            }
            set {
                SetProperty(ref showBackNavigationButton , value, () => ShowBackNavigationButton);
            }
        }
        public bool ShowNextNavigationButton {
            get {
                return showNextNavigationButton;
            }
            set {
                SetProperty(ref showNextNavigationButton, value, () => ShowNextNavigationButton);
            }
        }
        public ICommand GoBackCommand { 
            get {
                return goBackCommand;
            }
            set {
                SetProperty(ref goBackCommand, value, () => GoBackCommand);
            }
        }
        public ICommand GoNextCommand {
            get {
                return goNextCommand;
            }
            set {
                SetProperty(ref goNextCommand, value, () => GoNextCommand);
            }
        }
        ITimelineView TimelineView { get { return (ITimelineView)View; } }
        double[] MaxIndexPositionByCells { get; set; }

        /// <summary>
        /// Skipped until cells exist. The drag layout uses the last viewport snapshot.
        /// </summary>
        public override void CreateDragAppointments(ILayoutContext layoutContext, IAppointmentDragResizeContext dragContext) {
            if (Cells != null) {
                var calculator = GetViewModelCalculator();
                calculator.DragContext = dragContext;
                DragAppointments = CreateAppointmentsCore(layoutContext, calculator);
            }
        }
        /// <summary>
        /// Both guards leave the previous Appointments and the viewport snapshot untouched.
        /// </summary>
        protected override void CreateAppointments() {
            if (Cells == null)
                return;
            if (TimelineView.ScaleController.MainScaleInfo == null)
                return;
            actualAppointmentsViewport = AppointmentsViewport;
            this.Appointments = CreateAppointmentsCore(View.LayoutContext, GetViewModelCalculator());
            UpdateMoreButtons();
            if (State == ContainerState.LayoutContextProcessed)
                State = ContainerState.Actual;
        }

        /// <summary>
        /// AppointmentMinWidth is read by casting View to the concrete TimelineView, so View must
        /// be one at this point.
        /// </summary>
        AppointmentViewModelsCalculator GetViewModelCalculator() {
            
            if (TimelineView.StretchAppointments) {
                return new StretchedAppointmentViewModelsCalculator(View, TimelineView.SnapToCellsMode, ((TimelineView)View).AppointmentMinWidth, CellWidth);
            }
            return new AppointmentViewModelsCalculator(View, TimelineView.SnapToCellsMode, ((TimelineView)View).AppointmentMinWidth, CellWidth);
        }

        IEnumerable<AppointmentViewModel> CreateAppointmentsCore(ILayoutContext context, AppointmentViewModelsCalculator calculator) {
            // A zero snapshot returns an empty collection and keeps the old
            // MaxIndexPositionByCells.
            if (actualAppointmentsViewport == 0)
                return new System.Collections.ObjectModel.ObservableCollection<AppointmentViewModel>();
            int viewport = ConvertAppointmentsViewport(actualAppointmentsViewport);
            var result = calculator.CalculateAppointmentViewModels(interval => context.GetAppointments(interval.Interval, interval.Resource), this, viewport, true);
            MaxIndexPositionByCells = calculator.MaxIndexPositionByCells;
            return result;
        }
        /// <summary>
        /// Base-class cell factory: no brush schema, and the cell is never marked as work time.
        /// </summary>
        protected override TimelineCellViewModel CreateCell(TimeInterval interval, ResourceItem resource) {
            return new TimelineCellViewModel(interval, resource, null, false);
        }
        protected override void CreateIntervalResources() {
            SchedulerObservableCollection<IntervalResourcePair> pairs = new SchedulerObservableCollection<IntervalResourcePair>();

            // Each scale interval becomes one pair, in scale order; this order must match
            // CreateCells so indices line up with MaxIndexPositionByCells. Without a main scale
            // there are no pairs.
            if (TimelineView.ScaleController.MainScaleInfo != null) {
                foreach (TimeScaleIntervalInfo info in TimelineView.ScaleController.MainScaleInfo.IntervalInfos) {
                    IntervalResourcePair intervalResource = new IntervalResourcePair(DateTimeRangeHelper.ToTimeInterval(info.Interval), Resource);
                    pairs.Add(intervalResource);
                }
            }
            IntervalResources = pairs;
        }
        /// <summary>
        /// Returns early without a main scale, leaving Cells as it was.
        /// </summary>
        protected override void CreateCells() {
            if (TimelineView.ScaleController.MainScaleInfo == null)
                return;
            ResourceBrushSchema schema = View.FindResourceBrushSchema(Resource);

            SchedulerObservableCollection<TimelineCellViewModel> cells = new SchedulerObservableCollection<TimelineCellViewModel>();
            foreach (TimeScaleIntervalInfo info in TimelineView.ScaleController.MainScaleInfo.IntervalInfos) {
                TimeInterval interval = DateTimeRangeHelper.ToTimeInterval(info.Interval);
                var cellRange = new DateTimeRange(interval.Start, interval.End);
                // Work times are looked up per cell range and resource, then combined with the
                // view's work days by the base IsWorkTime.
                var workTimes = TimelineView.TryGetWorkTimes(cellRange, Resource);
                bool isWorkTime = IsWorkTime(View.WorkDays, workTimes, interval);
                var cell = new TimelineCellViewModel(interval, Resource, schema, isWorkTime);

                // Restores the selection on rebuild.
                if(HasSelection)
                    cell.IsSelected = CellSelection.Contains(interval);
                
                cells.Add(cell);
            }
            // Unlike month containers, buttons are not refreshed here; that happens after
            // appointments are calculated.
            Cells = cells;
        }
        protected override void OnAppointmentsViewportChanged() {
            base.OnAppointmentsViewportChanged();
            // There is no Cells check here, so invalidation can happen before cells exist;
            // CreateAppointments returns early in that case.
            if (actualAppointmentsViewport < AppointmentsViewport)
                InvalidateAppointments();
            UpdateMoreButtons();
        }
        /// <summary>
        /// Cell width changes appointment geometry, so appointments are rebuilt.
        /// </summary>
        void OnCellWidthChanged() {
            InvalidateAppointments();
        }
        void UpdateMoreButtons() {
            if (MaxIndexPositionByCells == null)
                return;
            if (View.MoreButtonsVisibility == MoreButtonVisibility.Never) {
                for (int i = 0; i < Cells.Count; i++) {
                    Cells[i].ShowDownMoreButton = false;
                    Cells[i].GoDownCommand = null;
                }
            } else {
                for (int i = 0; i < Cells.Count; i++) {
                    bool showDownMoreButton = false;
                    TimelineCellViewModel cell = Cells[i];
                    double indexPosition = MaxIndexPositionByCells[i];
                    if (indexPosition < 0)
                        showDownMoreButton = false;
                    else
                        showDownMoreButton = indexPosition >= ConvertAppointmentsViewport(AppointmentsViewport);
                    if (View.MoreButtonsVisibility == MoreButtonVisibility.Always) {
                        cell.ShowDownMoreButton = true;
                        // The command navigates to the start of the cell's interval. In Always
                        // mode it is disabled when the cell does not overflow.
                        cell.GoDownCommand = new DelegateCommand(() => { GoToDate(cell.Interval.Start, cell.Resource); }, () => { return showDownMoreButton; }, false);
                    } else {
                        cell.ShowDownMoreButton = showDownMoreButton;
                        if (showDownMoreButton)
                            cell.GoDownCommand = new DelegateCommand(() => { GoToDate(cell.Interval.Start, cell.Resource); }, false);
                        else
                            cell.GoDownCommand = null;
                    }
                }
            }
        }

        /// <summary>
        /// Switches the timeline view to the given date and resource.
        /// </summary>
        void GoToDate(DateTime date, ResourceItem resource) {
            TimelineView.SwitchTo(date, resource);
        }

        /// <summary>
        /// Refreshes only while visible. This container sets itself visible in its constructor.
        /// </summary>
        void IMoreButtonsControlViewModel.InvalidateMoreButtons() {
            if (IsVisible) {
                UpdateMoreButtons();
            }
        }
    }
}
