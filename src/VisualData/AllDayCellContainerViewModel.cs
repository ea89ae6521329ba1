/*
 * Builds the all-day row of a day-style view: whole-day cells for one resource, with appointment
 * view models laid out over them. The abstract base holds a single interval-resource pair and lays
 * out appointments with a calculator that always snaps to cells. It selects cells only when the
 * selection spans at least a day. The group-by-resource subclass keeps its own list of visible
 * intervals. Update replaces that list and invalidates cells before appointments, because
 * appointments are built only once Cells is not null.
 */
using DevExpress.XtraScheduler;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Internal;
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraScheduler.Native;
using System.Diagnostics.CodeAnalysis;
namespace DevExpress.Xpf.Scheduling.VisualData {
	public abstract class AllDayCellContainerViewModel : CellContainerViewModel<AllDayCellViewModel> {
		protected AllDayCellContainerViewModel(IDayView view, TimeInterval interval, ResourceItem resource)
			: base(view, interval, resource) {
			State = ContainerState.Dirty;
		}
		protected override void CreateIntervalResources() {
			var list = new SchedulerObservableCollection<IntervalResourcePair>();
			list.Add(new IntervalResourcePair(Interval, Resource));
			IntervalResources = list;
		}
		protected override void CreateAppointments() {
			// Without cells the calculator has nothing to place appointments on, so the call is
			// skipped and Appointments keeps its previous value.
			if (Cells != null) {
				Appointments = CreateAppointmentsCore(View.LayoutContext, GetViewModelCalculator());
				// Only a container whose layout context was processed is promoted to Actual; a
				// container still Dirty stays Dirty after its appointments are built.
				if (State == ContainerState.LayoutContextProcessed)
					State = ContainerState.Actual;
			}
		}
		public override void CreateDragAppointments(ILayoutContext layoutContext, IAppointmentDragResizeContext dragContext) {
			if (Cells != null) {
				var calculator = GetViewModelCalculator();
				// A fresh calculator carries the drag context, so drag results go only to
				// DragAppointments and leave Appointments untouched.
				calculator.DragContext = dragContext;
				DragAppointments = CreateAppointmentsCore(layoutContext, calculator);
			}
		}
		protected override AllDayCellViewModel CreateCell(TimeInterval interval, ResourceItem resource) {
			return new AllDayCellViewModel(interval, resource, null);
		}
		protected AllDayCellViewModel CreateCellViewModel(DateTime cellStart, TimeSpan cellDuration, ResourceBrushSchema schema) {
			TimeInterval interval = new TimeInterval(cellStart, cellDuration);
			interval.AllDay = true;
			var viewModel = new AllDayCellViewModel(interval, Resource, schema);
			if (HasSelection)
				viewModel.IsSelected = CellSelection.Duration >= TimeSpan.FromDays(1) && CellSelection.Contains(interval);
			return viewModel;
		}
		protected override void OnCellSelectionChanged(TimeInterval oldValue) {
			if(CellSelection == null) {
				ForeachCells(x => x.IsSelected = false);
				HasSelection = false;
			} else {
				TimeInterval actualCellSelection = CellSelection;
				// Widens the selection to whole days. For example, Mon 09:00 to Tue 12:00 (27
				// hours) becomes Mon 00:00 to Wed 00:00, so both day cells are contained. A
				// 22-hour selection is left as is and fails the duration test below.
				if (actualCellSelection.Duration >= TimeSpan.FromDays(1))
					actualCellSelection = new TimeInterval(CellSelection.Start.Date, CellSelection.End.Ceil(TimeSpan.FromDays(1)));
				if (Interval.IntersectsWith(CellSelection) && actualCellSelection.Duration >= TimeSpan.FromDays(1)) {
					ForeachCells(x => x.IsSelected = actualCellSelection.Contains(x.Interval));
					HasSelection = true;
				} else {
					ForeachCells(x => x.IsSelected = false);
					HasSelection = false;
				}
			}
		}
		AppointmentViewModelsCalculator GetViewModelCalculator() {
			return new AppointmentViewModelsCalculator(View, SnapToCellsMode.Always, 0, 0);
		}
		IEnumerable<AppointmentViewModel> CreateAppointmentsCore(ILayoutContext context, AppointmentViewModelsCalculator calculator) {
			return calculator.CalculateAppointmentViewModels(interval => context.GetAppointments(interval.Interval, interval.Resource), this, int.MaxValue, false);
		}
	}
	public class AllDayCellContainerGroupByResourceViewModel : AllDayCellContainerViewModel {
		/// <summary>
		/// Rebuilt from Clone results, so later changes to the caller's list do not reach the cells
		/// until Update is called.
		/// </summary>
		IList<TimeInterval> actualVisibleIntervals;
		public AllDayCellContainerGroupByResourceViewModel(IDayView view, TimeInterval interval, ResourceItem resource, IList<TimeInterval> actualVisibleIntervals)
			: base(view, interval, resource) {
			CopyActualVisibleIntervals(actualVisibleIntervals);
		}
		void CopyActualVisibleIntervals(IList<TimeInterval> actualVisibleIntervals) {
			this.actualVisibleIntervals = new List<TimeInterval>();
			foreach (var item in actualVisibleIntervals) {
				this.actualVisibleIntervals.Add(item.Clone(true));
			}
		}
		public void Update(IList<TimeInterval> actualVisibleIntervals) {
			// Takes copies of the new intervals, then rebuilds the cells and appointments, or flags
			// them while the column is hidden.
			CopyActualVisibleIntervals(actualVisibleIntervals);
			InvalidateCells();
			InvalidateAppointments();
		}
		protected override void CreateCells() {
			SchedulerObservableCollection<AllDayCellViewModel> newCells = new SchedulerObservableCollection<AllDayCellViewModel>();
			var brushSchema = View.FindResourceBrushSchema(Resource);
			// Every cell here is a whole day, whatever the view's time scale.
			var cellDuration = TimeSpan.FromDays(1);
			// One whole-day cell is made for each of the container's visible intervals, starting at
			// the date part of each interval.
			foreach (var item in actualVisibleIntervals)
				newCells.Add(CreateCellViewModel(item.Start.Date, cellDuration, brushSchema));
			Cells = newCells;
		}
	}
}
