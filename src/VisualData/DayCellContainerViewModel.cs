/*
 * Builds the time-slot column of a day-style view for one interval and resource. It makes one cell
 * per time-scale step, each flagged for work time and selection. It also lays out stretched
 * appointment view models and shows up/down "more" buttons for appointments outside the viewport.
 * Those buttons scroll the VisualData passed to the constructor by setting its
 * VerticalScrollOffset. CreateAppointments refreshes the buttons after every rebuild. Each button
 * and navigation property raises change notification through SetProperty.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
namespace DevExpress.Xpf.Scheduling.VisualData {
	public class DayCellContainerViewModel : CellContainerViewModel<DayCellViewModel>, INavigationControlViewModel {
		public DayCellContainerViewModel(DayViewVisualDataBase visualData, TimeInterval interval, ResourceItem resource)
			: base(visualData.View, interval, resource) {
			VisualData = visualData;
			State = ContainerState.Dirty;
		}
		DayViewVisualDataBase VisualData { get; set; }
		/// <summary>
		/// The base stores an IViewBase. This cast expects the view from visualData to be an
		/// IDayView, and throws InvalidCastException on access otherwise.
		/// </summary>
		protected IDayView View { get { return (IDayView)base.View; } }
		bool showTimeIndicator;
		public bool ShowTimeIndicator { get { return showTimeIndicator; } set { this.SetProperty(ref showTimeIndicator, value, SR.DayCellContainerViewModel.ShowTimeIndicator); } }
		bool showBackNavigationButton;
		public bool ShowBackNavigationButton { get { return showBackNavigationButton; } set { this.SetProperty(ref showBackNavigationButton, value, SR.DayCellContainerViewModel.ShowBackNavigationButton); } }
		bool showNextNavigationButton;
		public bool ShowNextNavigationButton { get { return showNextNavigationButton; } set { this.SetProperty(ref showNextNavigationButton, value, SR.DayCellContainerViewModel.ShowNextNavigationButton); } }
		ICommand goBackCommand;
		public ICommand GoBackCommand { get { return goBackCommand; } set { this.SetProperty(ref goBackCommand, value, SR.DayCellContainerViewModel.GoBackCommand); } }
		ICommand goNextCommand;
		public ICommand GoNextCommand { get { return goNextCommand; } set { this.SetProperty(ref goNextCommand, value, SR.DayCellContainerViewModel.GoNextCommand); } }
		internal DateTime BaseDate { get; set; }
		bool showUpMoreButton;
		public bool ShowUpMoreButton { get { return showUpMoreButton; } set { this.SetProperty(ref showUpMoreButton, value, SR.DayCellContainerViewModel.ShowUpMoreButton); } }
		bool showDownMoreButton;
		public bool ShowDownMoreButton { get { return showDownMoreButton; } set { this.SetProperty(ref showDownMoreButton, value, SR.DayCellContainerViewModel.ShowDownMoreButton); } }
		ICommand goUpCommand;
		public ICommand GoUpCommand { get { return goUpCommand; } set { this.SetProperty(ref goUpCommand, value, SR.DayCellContainerViewModel.GoUpCommand); } }
		ICommand goDownCommand;
		public ICommand GoDownCommand { get { return goDownCommand; } set { this.SetProperty(ref goDownCommand, value, SR.DayCellContainerViewModel.GoDownCommand); } }
		/// <summary>
		/// Rebuilds cells directly, bypassing the visibility check and deferral in InvalidateCells.
		/// </summary>
		protected internal void ForceCreateCells() {
			CreateCells();
		}
		protected override void CreateIntervalResources() {
			var list = new SchedulerObservableCollection<IntervalResourcePair>();
			list.Add(new IntervalResourcePair(Interval, Resource));
			IntervalResources = list;
		}
		protected override void CreateCells() {
			SchedulerObservableCollection<DayCellViewModel> newCells = new SchedulerObservableCollection<DayCellViewModel>();
			TimeSpan timeScale = View.TimeScale;
			DateTime begin = Interval.Start;
			DateTime end = Interval.End;
			var dateTimeRange = new DateTimeRange(begin, end);
			// Work times are fetched once for the whole column range and reused for every cell.
			var times = View.TryGetWorkTimes(dateTimeRange, Resource);
			var brushSchema = View.FindResourceBrushSchema(Resource);
			// Computed once, so cells can skip the Contains test when the selection misses this
			// column.
			bool hasSelection = CellSelection != null && CellSelection.IntersectsWith(Interval);
			// For example, 08:00–10:00 with a 30-minute scale gives four cells.
			for (DateTime start = begin; start < end; start += timeScale) {
				// Near DateTime.MaxValue the step is shortened so the cell does not run past it.
				// With 30 minutes per step and 10 minutes left, the last cell is 10 minutes long.
				// start then reaches MaxValue, which ends the loop.
				TimeSpan actualDuration = DateTime.MaxValue - start;
				if (actualDuration < timeScale) {
					timeScale = actualDuration;
				}
				var interval = new TimeInterval(start, timeScale);
				bool isSelected = hasSelection && CellSelection.Contains(interval);
				newCells.Add(CreateCell(interval, brushSchema, times, isSelected));
			}
			Cells = newCells;
		}
		protected override void CreateAppointments() {
			if (Cells != null) {
				Appointments = CreateAppointmentsCore(View.LayoutContext, GetViewModelCalculator());
				if (State == ContainerState.LayoutContextProcessed)
					State = ContainerState.Actual;
				UpdateMoreButtons();
			}
		}
		public void UpdateMoreButtons() {
			// Both buttons are hidden when there are no appointments or the view never shows them.
			if (Appointments == null || View.MoreButtonsVisibility == MoreButtonVisibility.Never) {
				ShowUpMoreButton = false;
				ShowDownMoreButton = false;
				return;
			}
			// Hidden above means the appointment ends (Row + RowSpan) before the scroll offset.
			// With offset 100 and viewport height 300, lastPosition is 400, and an appointment at
			// row 450 is hidden below.
			var firstHidden = Appointments.FirstOrDefault(x => x.Row + x.RowSpan < VisualData.VerticalScrollOffset);
			var lastPosition = VisualData.VerticalScrollOffset + VisualData.ViewportHeight;
			var firstHiddenBelow = Appointments.FirstOrDefault(x => x.Row > lastPosition);
			ShowUpMoreButton = firstHidden != null;
			ShowDownMoreButton = firstHiddenBelow != null;
			// In Always mode both buttons are shown. Each command can execute only if its
			// direction had a hidden appointment. That was captured before both flags are forced
			// to true.
			if (View.MoreButtonsVisibility == MoreButtonVisibility.Always) {
				Func<bool> always = () => true;
				Func<bool> never = () => false;
				GoUpCommand = new DelegateCommand(() => GoUpMoreButton(), ShowUpMoreButton ? always : never, false);
				GoDownCommand = new DelegateCommand(() => GoDownMoreButton(), ShowDownMoreButton ? always : never, false);
				ShowUpMoreButton = ShowDownMoreButton = true;
				return;
			}
			// In other modes a command is replaced only while its button is shown; otherwise the
			// previous command object stays.
			if (ShowUpMoreButton)
				GoUpCommand = new DelegateCommand(() => GoUpMoreButton(), false);
			if (ShowDownMoreButton)
				GoDownCommand = new DelegateCommand(() => GoDownMoreButton(), false);
		}
		public override void CreateDragAppointments(ILayoutContext layoutContext, IAppointmentDragResizeContext dragContext) {
			if (Cells != null) {
				var calculator = GetViewModelCalculator();
				calculator.DragContext = dragContext;
				DragAppointments = CreateAppointmentsCore(layoutContext, calculator);
			}
		}
		protected override DayCellViewModel CreateCell(TimeInterval interval, ResourceItem resource) {
			return new DayCellViewModel(interval, resource, null, false);
		}
		AppointmentViewModelsCalculator GetViewModelCalculator() {
			// Unlike the all-day row, uses the view's own snap mode and minimum heights.
			return new StretchedAppointmentViewModelsCalculator(View, View.SnapToCellsMode, View.AppointmentMinHeight, View.CellMinHeight);
		}
		IEnumerable<AppointmentViewModel> CreateAppointmentsCore(ILayoutContext context, AppointmentViewModelsCalculator calculator) {
			return calculator.CalculateAppointmentViewModels(interval => context.GetAppointments(interval.Interval, interval.Resource), this, int.MaxValue, false);
		}
		DayCellViewModel CreateCell(TimeInterval interval, ResourceBrushSchema schema, IEnumerable<TimeSpanRange> workTimes, bool isSelected) {
			bool isWorkTime = IsWorkTime(View.WorkDays, workTimes, interval);
			var result = new DayCellViewModel(interval, Resource, schema, isWorkTime);
			result.IsSelected = isSelected;
			return result;
		}
		void GoUpMoreButton() {
			// Takes the last appointment, in collection order, that ends above the viewport, and
			// scrolls its top row to the top of the viewport.
			var lastAppointment = Appointments.LastOrDefault(x => x.Row + x.RowSpan < VisualData.VerticalScrollOffset);
			if (lastAppointment == null)
				return;
			VisualData.VerticalScrollOffset = lastAppointment.Row;
		}
		void GoDownMoreButton() {
			var bottomBoundaries = VisualData.VerticalScrollOffset + VisualData.ViewportHeight;
			var firstAppointment = Appointments.FirstOrDefault(x => x.Row > bottomBoundaries);
			if (firstAppointment == null)
				return;
			// Aligns the appointment's bottom with the viewport's bottom. With offset 100 and
			// height 300, an appointment at Row 450 with RowSpan 50 gives offset 200, so the
			// viewport covers 200–500.
			VisualData.VerticalScrollOffset = firstAppointment.Row + firstAppointment.RowSpan - VisualData.ViewportHeight;
		}
	}
}
