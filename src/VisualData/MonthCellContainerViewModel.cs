/*
 * Builds the month-view cell container for one resource: one cell and one interval-resource pair
 * per day of the interval. When ShowWorkDaysOnly is set, days that are not work days are skipped.
 * Appointment view models come from a calculator run against a snapshot of the appointments
 * viewport. The calculator's MaxIndexPositionByCells array then drives the per-cell "more"
 * buttons, read by cell index. CreateAppointments moves the container from LayoutContextProcessed
 * to Actual. A larger viewport forces a recalculation, while a smaller one only refreshes the
 * buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.VisualData {
    public class MonthCellContainerViewModel : CellContainerViewModel<MonthCellViewModel>, IMoreButtonsControlViewModel {
        /// <summary>
        /// Viewport value used by the last appointment calculation. It is compared with the current
        /// AppointmentsViewport to decide whether a recalculation is needed.
        /// </summary>
        double actualAppointmentsViewport;

        public MonthCellContainerViewModel(IMonthView view, TimeInterval interval, ResourceItem resource)
            : base(view, interval, resource) {
                State = ContainerState.Empty;
        }

        IMonthView MonthView { get { return (IMonthView)View; } }
        /// <summary>
        /// Holds one entry per cell from the last calculation. It stays null until appointments
        /// have been calculated, and UpdateMoreButtons does nothing while it is null.
        /// </summary>
        double[] MaxIndexPositionByCells { get; set; }

        /// <summary>
        /// Uses the same day filter as CreateCells, so pair i and cell i describe the same day. For
        /// example, a seven-day interval starting Monday, with ShowWorkDaysOnly on and Monday to
        /// Friday as work days, yields 5 pairs.
        /// </summary>
        protected override void CreateIntervalResources() {
            SchedulerObservableCollection<IntervalResourcePair> pairs = new SchedulerObservableCollection<IntervalResourcePair>();

            TimeSpan duration = TimeSpan.FromDays(1);
            DateTime date = Interval.Start;
            // The end is excluded, so a one-day interval yields exactly one day.
            while (date < Interval.End) {
                if (!MonthView.ShowWorkDaysOnly || MonthView.IsWorkDay(date)) {
                    IntervalResourcePair intervalResource = new IntervalResourcePair(new TimeInterval(date, duration), Resource);
                    pairs.Add(intervalResource);
                }
                date += duration;
            }
            IntervalResources = pairs;
        }
        protected override void CreateCells() {
            SchedulerObservableCollection<MonthCellViewModel> cells = new SchedulerObservableCollection<MonthCellViewModel>();
            TimeSpan duration = TimeSpan.FromDays(1);
            ResourceBrushSchema schema = View.FindResourceBrushSchema(Resource);
            DateTime date = Interval.Start;
            while (date < Interval.End) {
                if (!MonthView.ShowWorkDaysOnly || MonthView.IsWorkDay(date)) {
                    TimeInterval interval = new TimeInterval(date, duration);
                    // This calls the private overload that carries the resource brush schema, not
                    // the override below, which passes null.
                    MonthCellViewModel cell = CreateCell(interval, schema);
                    // Restores the selection when cells are rebuilt.
                    if(HasSelection)
                        cell.IsSelected = CellSelection.Contains(interval);
                    cells.Add(cell);
                }
                date += duration;
            }
            Cells = cells;
            // Buttons are refreshed only while visible. InvalidateMoreButtons applies the same
            // guard.
            if (IsVisible)
                UpdateMoreButtons();
        }
        protected override void CreateAppointments() {
            // Takes the snapshot before calculating, so CreateAppointmentsCore and later viewport
            // comparisons use the same value.
            actualAppointmentsViewport = AppointmentsViewport;
            this.Appointments = CreateAppointmentsCore(View.LayoutContext, GetViewModelCalculator());
            UpdateMoreButtons();
            // Only the LayoutContextProcessed state advances; any other state is left unchanged.
            if (State == ContainerState.LayoutContextProcessed)
                State = ContainerState.Actual;
        }
        /// <summary>
        /// Drag appointments use a fresh calculator that carries the drag context, together with
        /// the last viewport snapshot. The snapshot itself is not updated here.
        /// </summary>
        public override void CreateDragAppointments(ILayoutContext layoutContext, IAppointmentDragResizeContext dragContext) {
            if (Cells != null) {
                var calculator = GetViewModelCalculator();
                calculator.DragContext = dragContext;
                DragAppointments = CreateAppointmentsCore(layoutContext, calculator);
            }
        }
        protected override MonthCellViewModel CreateCell(TimeInterval interval, ResourceItem resource) {
            return new MonthCellViewModel(interval, resource, null);
        }
        /// <summary>
        /// Recalculates only when the viewport grows past the snapshot. For example, 100 to 150
        /// recalculates, while 150 to 80 keeps the existing appointments and only re-evaluates the
        /// buttons.
        /// </summary>
        protected override void OnAppointmentsViewportChanged() {
            base.OnAppointmentsViewportChanged();
            if (actualAppointmentsViewport < AppointmentsViewport && Cells != null)
                InvalidateAppointments();
            UpdateMoreButtons();
        }

        /// <summary>
        /// Month cells always snap appointments to cells, and minimum width and cell width are both
        /// passed as 0.
        /// </summary>
        AppointmentViewModelsCalculator GetViewModelCalculator() {
            if (MonthView.StretchAppointments) {
                return new StretchedAppointmentViewModelsCalculator(View, SnapToCellsMode.Always, 0, 0);
            }
            return new AppointmentViewModelsCalculator(View, SnapToCellsMode.Always, 0, 0);
           
        }

        IEnumerable<AppointmentViewModel> CreateAppointmentsCore(ILayoutContext context, AppointmentViewModelsCalculator calculator) {
            // With a zero snapshot this returns an empty collection and leaves
            // MaxIndexPositionByCells as it was.
            if (actualAppointmentsViewport == 0)
                return new System.Collections.ObjectModel.ObservableCollection<AppointmentViewModel>();
            int viewport = ConvertAppointmentsViewport(actualAppointmentsViewport); ;
            // The calculator pulls appointments for each interval-resource pair of this container
            // from the given layout context.
            var result = calculator.CalculateAppointmentViewModels(interval => context.GetAppointments(interval.Interval, interval.Resource), this, viewport, true);
            MaxIndexPositionByCells = calculator.MaxIndexPositionByCells;
            return result;
        }

        MonthCellViewModel CreateCell(TimeInterval interval, ResourceBrushSchema schema) {
            return new MonthCellViewModel(interval, Resource, schema);
        }
        /// <summary>
        /// Reads MaxIndexPositionByCells by cell index, so the array must have an entry for every
        /// cell, in cell order.
        /// </summary>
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
                    MonthCellViewModel cell = Cells[i];
                    double indexPosition = MaxIndexPositionByCells[i];
                    // A negative position never shows the button. Otherwise the button shows once
                    // the position reaches the converted viewport: if the viewport converts to 3,
                    // a position of 3 shows it and a position of 2 does not.
                    if (indexPosition < 0)
                        showDownMoreButton = false;
                    else
                        showDownMoreButton = indexPosition >= ConvertAppointmentsViewport(AppointmentsViewport);
                    // In Always mode the button is always visible, but the command's CanExecute
                    // returns the computed flag, so it is disabled when nothing overflows.
                    if (View.MoreButtonsVisibility == MoreButtonVisibility.Always) {
                        cell.ShowDownMoreButton = true;
                        cell.GoDownCommand = new DelegateCommand(() => { GoToDate(cell.Date, cell.Resource); }, () => { return showDownMoreButton; }, false);
                    } else {
                        // In any other mode, visibility follows the flag and a command exists only
                        // while the button is shown.
                        cell.ShowDownMoreButton = showDownMoreButton;
                        if (showDownMoreButton)
                            cell.GoDownCommand = new DelegateCommand(() => { GoToDate(cell.Date, cell.Resource); }, false);
                        else
                            cell.GoDownCommand = null;
                    }
                }
            }
        }
        void GoToDate(DateTime date, ResourceItem resource) {
            MonthView.SwitchTo(date, resource);
        }

        /// <summary>
        /// Refreshes only while visible, matching the guard in CreateCells.
        /// </summary>
        void IMoreButtonsControlViewModel.InvalidateMoreButtons() {
            if (IsVisible) {
                UpdateMoreButtons();
            }
        }
    }
}
