/*
 * Builds the shared visual data for day-style scheduler views from the view's visible time, time
 * scale and time zone. From these it derives cell counts, a current-time position, time-indicator
 * and time-marker states, and keeps the vertical scroll offset in step with the view's top row
 * time. Subclasses supply the day and all-day cell containers and the day count.
 * CreateCellContainers runs a fixed sequence: counts first, then the subclass builds containers,
 * then positions, indicators, marker and selection are derived. Scroll offset and viewport height
 * are measured in cells, so a fractional offset maps to a time inside a cell, and the first day
 * container serves as the reference for that math.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Data;
using System.Collections.ObjectModel;
using DevExpress.Xpf.Scheduling.Internal;
using System.Windows.Threading;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Panels;
using DevExpress.Xpf.Scheduling.Visual;
using DevExpress.Mvvm.Native;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraScheduler.Native;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.VisualData {
	#region DayViewVisualDataBase
	public abstract class DayViewVisualDataBase : ViewVisualData, IDayViewVisualData {
		#region Fields
		IEnumerable<DateHeaderViewModel> dateHeaders;
		ObservableCollection<TimeRulerViewModel> timeRulers;
		int dayCount;
		double cellsCount;
		double currentTimePosition;
		Visibility timeMarkerVisibility;
		double viewportHeight;
		#endregion
		/// <summary>
		/// The time rulers are bound one way to the view's rulers at construction, and each ruler
		/// is wrapped in a view model that also holds the view.
		/// </summary>
		protected DayViewVisualDataBase(Internal.IDayView view)
			: base(view) {
			dateHeaders = new ObservableCollection<DateHeaderViewModel>();
			timeRulers = new ObservableCollection<TimeRulerViewModel>();
			BindTimeRulers();
			OnReportExtendBoundaryCommand = new DelegateCommand<ReportExtendBoundaryEventArgs>(OnReportExtendBoundary);
		}
		public DelegateCommand<ReportExtendBoundaryEventArgs> OnReportExtendBoundaryCommand { get; private set; }
		#region Properties
		/// <summary>
		/// Each of these returns this instance cast to the matching subclass, or null for any other
		/// subclass.
		/// </summary>
		public DayViewGroupByResourceVisualData GroupByResource { get { return this as DayViewGroupByResourceVisualData; } }
		public DayViewGroupByDateVisualData GroupByDate { get { return this as DayViewGroupByDateVisualData; } }
		public IEnumerable<DateHeaderViewModel> DateHeaders { get { return dateHeaders; } private set { SetProperty(ref dateHeaders, value, "DateHeaders"); } }
		public ObservableCollection<TimeRulerViewModel> TimeRulers {
			get { return timeRulers; }
			private set { SetProperty(ref timeRulers, value, "TimeRulers"); }
		}
		public int DayCount { get { return dayCount; } private set { SetProperty(ref dayCount, value, "DayCount"); } }
		public double CellsCount { get { return cellsCount; } private set { SetProperty(ref cellsCount, value, "CellsCount"); } }
		public double CurrentTimePosition { get { return currentTimePosition; } private set { SetProperty(ref currentTimePosition, value, "CurrentTimePosition"); } }
		public Visibility TimeMarkerVisibility { get { return timeMarkerVisibility; } private set { SetProperty(ref timeMarkerVisibility, value, "TimeMarkerVisibility"); } }
		/// <summary>
		/// A new viewport height refreshes the more buttons of every day cell container.
		/// </summary>
		public double ViewportHeight { get { return viewportHeight; } set { SetProperty(ref viewportHeight, value, "ViewportHeight", () => UpdateMoreButtons(null)); } }
		protected Internal.IDayView View { get { return (Internal.IDayView)base.View; } }
		#endregion
		#region IDayView
		IEnumerable<ICellContainerViewModel> IDayViewVisualData.CellContainers { get { return GetCellContainers(); } }
		IEnumerable<ICellContainerViewModel> IDayViewVisualData.AllDayCellContainers { get { return GetAllDayCellContainers(); } }
		/// <summary>
		/// Collects appointments from the regular day containers, skipping any container whose
		/// appointment list is null.
		/// </summary>
		IEnumerable<AppointmentViewModel> IDayViewVisualData.Appointments {
			get { return GetCellContainers().Where(x => x.Appointments != null).SelectMany(x => x.Appointments); }
		}
		IEnumerable<AppointmentViewModel> IDayViewVisualData.AllDayAppointments {
			get {
				return GetAllDayCellContainers().Where(x => x.Appointments != null).SelectMany(x => x.Appointments);
			}
		}
		/// <summary>
		/// Today in the scheduler's time zone plus the view's visible time range, so it can exceed
		/// one day; callers compare it for exact equality.
		/// </summary>
		TimeInterval TodayInterval {
			get {
				TimeSpanRange visibleTime = this.View.ActualVisibleTime;
				// DateTime.Now is converted to the view's time zone before taking the date, so
				// near midnight "today" can differ from the machine's local date.
				DateTime today = TimeZoneEngineBase.ConvertTime(DateTime.Now, TimeZoneEngine.Local, View.TimeZone).Date;
				return new TimeInterval(today + visibleTime.Start, today + visibleTime.End);
			}
		}
		#endregion
		public override void UpdateMoreButtons(SchedulerControl scheduler) {
			foreach (var container in GetCellContainers())
				container.UpdateMoreButtons();
		}
		protected internal override void UpdateCurrentTime() {
			UpdateCurrentTimePosition();
		}
		/// <summary>
		/// Order matters: DayCount and CellsCount are set before the subclass builds containers.
		/// UpdateCurrentTimePosition reads CellsCount, and indicators and selection read the newly
		/// built containers.
		/// </summary>
		protected sealed override void CreateCellContainers() {
			DayCount = GetDayCount();
			UpdateResourcesCount();
			UpdateCellsCount();
			CreateCellContainersCore();
			UpdateCurrentTimePosition();
			UpdateTimeIndicators();
			RecalcTimeMarkerVisibility();
			UpdateCellSelection();
			SetFirstVisibleResourceIndex();
		}
		protected sealed override IEnumerable<ICellContainerViewModel> GetAllCellContainers() {
			return GetCellContainers().Cast<ICellContainerViewModel>().Concat(GetAllDayCellContainers());
		}
		/// <summary>
		/// Vertical scrolling writes the time at the new top row back to the view.
		/// </summary>
		protected override void OnVerticalScrollOffsetChanged() {
			UpdateTopRowTime();
		}
		protected override void OnHorizontalScrollOffsetChanged() {
			UpdateFirstVisibleResourceIndex();
		}
		#region Bring Appointment Into View
		protected override void EnsureIntervalVisible(DateTimeRange range) {
			TimeInterval timeInterval = range.ToTimeInterval();
			// Only the first day container that overlaps the range is used; if none overlaps,
			// scrolling is left unchanged.
			DayCellContainerViewModel container = GetCellContainers().FirstOrDefault(cc => cc.Interval.IntersectsWithExcludingBoundsEx(timeInterval));
			if (container == null)
				return;
			((ISupportDataVirtualization)container).Invalidate();
			// Snapping to the time scale aligns both ends with cell boundaries before they become
			// cell indexes.
			TimeInterval timeIntervalSnapped = AppointmentTimeScaleHelper.SnapToScale(timeInterval, new TimeScaleFixedInterval(View.TimeScale));
			int startIndex = ((IContinuousCells)container).GetIndexByStartDate(timeIntervalSnapped.Start);
			int endIndex = ((IContinuousCells)container).GetIndexByEndDate(timeIntervalSnapped.End);
			// The view scrolls up so the start cell becomes the top row, or down so the end cell
			// becomes the last whole visible row. Example: offset 10, height 8.5, end index 20: 20
			// >= floor(18.5), so the offset becomes 20 - 8.5 + 1 = 12.5, showing rows 12.5 to 21.
			if (startIndex < VerticalScrollOffset) {
				VerticalScrollOffset = startIndex;
			} else if (endIndex >= Math.Floor(VerticalScrollOffset + ViewportHeight)) {
				VerticalScrollOffset = endIndex - ViewportHeight + 1;
			}
		}
		protected override void MakeAppointmentVisible(AppointmentItem appointment) {
			EnsureIntervalVisible(new DateTimeRange(appointment.Start, appointment.End));
		}
		#region GetNavigationControlViewModels
		protected override IEnumerable<INavigationControlViewModel> GetNavigationControlViewModels() {
			return GetCellContainers();
		}
		#endregion
		#endregion
		#region TimeIndicators
		protected virtual void UpdateTimeIndicators() {
			// Never and Always set every container alike. TodayView shows the indicator in all
			// containers if any container's interval exactly equals TodayInterval, while
			// CurrentDate shows it only in matching containers; any other value leaves the flags
			// as they were.
			if (View.TimeIndicatorVisibility == TimeIndicatorVisibility.Never) {
				GetCellContainers().ForEach(x => x.ShowTimeIndicator = false);
				return;
			}
			if (View.TimeIndicatorVisibility == TimeIndicatorVisibility.Always) {
				GetCellContainers().ForEach(x => x.ShowTimeIndicator = true);
				return;
			}
			TimeInterval today = TodayInterval;
			if (View.TimeIndicatorVisibility == TimeIndicatorVisibility.TodayView) {
				bool show = GetCellContainers().Any(x => object.Equals(x.Interval, today));
				GetCellContainers().ForEach(x => x.ShowTimeIndicator = show);
				return;
			}
			if (View.TimeIndicatorVisibility == TimeIndicatorVisibility.CurrentDate) {
				GetCellContainers().ForEach(x => x.ShowTimeIndicator = object.Equals(x.Interval, today));
			}
		}
		#endregion
		#region CellSelection
		protected override void UpdateContainerSelection(ICellContainerViewModel container) {
			var cellContainer = container as DayCellContainerViewModel;
			if (cellContainer != null) {
				TimeInterval selectedInterval = View.SelectedInterval;
				// In day containers, a selection with both ends at midnight (whole days) or an
				// appointment selection clears the cell selection; 9:00–9:30 would fall through to
				// the base handling.
				if (selectedInterval.Start == selectedInterval.Start.Date && selectedInterval.End == selectedInterval.End.Date ||
					View.AreAppointmentsSelected) {
					container.CellSelection = null;
					return;
				}
			}
			base.UpdateContainerSelection(container);
		}
		#endregion
		/// <summary>
		/// Up and down reports are ignored, while left and right move the view one step back or
		/// forward; the cast requires the view to be a DayView.
		/// </summary>
		void OnReportExtendBoundary(ReportExtendBoundaryEventArgs ea) {
			if (ea.Direction == Direction.Up || ea.Direction == Direction.Down)
				return;
			if (ea.Direction == Direction.Left) {
				((DayView)View).NavigateBackward();
				return;
			}
			if (ea.Direction == Direction.Right) {
				((DayView)View).NavigateForward();
				return;
			}
		}
		#region UpdateTopRowTime
		void UpdateTopRowTime() {
			DayCellContainerViewModel container = GetCellContainers().FirstOrDefault();
			if (container == null || container.Cells == null)
				return;
			// The integer part of the offset picks the top cell, and the fraction adds that share
			// of the cell's duration, measured from the container's base date. Example: offset 4.5
			// with 30-minute cells from 0:00 gives 2:00 + 15 min = 2:15.
			int index = (int)VerticalScrollOffset;
			if (index < 0 || index >= container.Cells.Count)
				return;
			DateTimeRange dtr = container.Cells[index].Interval;
			TimeSpan topRowTime = dtr.Start - container.BaseDate + TimeSpan.FromTicks((long)(dtr.GetDuration().Ticks * (VerticalScrollOffset - index)));
			View.SetTopRowTime(topRowTime);
		}
		#endregion
		#region Time And Measure
		/// <summary>
		/// Counts time-scale steps from the visible start until the visible end, so a partial last
		/// step still counts as a cell. Example: with a 60-minute scale, 8:00–17:00 gives 9 cells
		/// and 8:00–17:30 gives 10.
		/// </summary>
		void UpdateCellsCount() {
			int cellCount = 0;
			TimeInterval timeInterval = View.ActualVisibleTime.ToTimeOfDayInterval().ToTimeInterval();
			if (timeInterval != null) {
				TimeSpan timeScale = View.TimeScale;
				DateTime cellStart = timeInterval.Start;
				while (cellStart < timeInterval.End) {
					cellCount++;
					cellStart += timeScale;
				}
			}
			CellsCount = cellCount;
		}
		void UpdateCurrentTimePosition() {
			System.TimeZoneInfo timeZone = View.TimeZone;
			// Without a time zone, the previous position is kept.
			if (timeZone == null)
				return;
			DateTime currentTime = TimeZoneEngineBase.ConvertTime(DateTime.Now, TimeZoneEngine.Local, timeZone);
			CurrentTimePosition = CalculateDateTimePosition(currentTime);
		}
		/// <summary>
		/// The result is in cell units: the linear share of the visible range times CellsCount.
		/// Times outside the range, an empty range or zero cells give 0. Example: range 8:00–18:00
		/// with 10 cells puts 13:30 at 5.5 * 10 / 10 = 5.5.
		/// </summary>
		double CalculateDateTimePosition(DateTime dateTime) {
			if (CellsCount == 0)
				return 0;
			long timeTicks = CalcTimeOfDay(dateTime).Ticks;
			TimeSpanRange range = View.ActualVisibleTime;
			long min = range.Start.Ticks;
			long max = range.End.Ticks;
			if (min == max || timeTicks > max || timeTicks < min)
				return 0;
			return ((double)(timeTicks - min)) * CellsCount / ((double)(max - min));
		}
		TimeSpan CalcTimeOfDay(DateTime date) {
			TimeSpan time = date.TimeOfDay;
			// Times before the visible start are moved one day ahead so a range ending past 24
			// hours can contain them. Example: with range 20:00–28:00, 02:00 becomes 26:00.
			if (time < View.ActualVisibleTime.Start)
				time += new TimeSpan(1, 0, 0, 0);
			return time;
		}
		#endregion Time And Measure
		#region TimeRulers
		void BindTimeRulers() {
			CollectionBindingHelper.BindOneWay(TimeRulers, x => InitializeTimeRulerViewModel(x), View.TimeRulers, false, true);
		}
		TimeRulerViewModel InitializeTimeRulerViewModel(TimeRuler ruler) {
			return new TimeRulerViewModel(ruler, View);
		}
		#endregion TimeRulers
		/// <summary>
		/// TodayView shows the marker only when the view's visible intervals contain TodayInterval;
		/// any other setting leaves the previous visibility.
		/// </summary>
		void RecalcTimeMarkerVisibility() {
			switch (this.View.TimeMarkerVisibility) {
				case DevExpress.XtraScheduler.TimeMarkerVisibility.Always:
					TimeMarkerVisibility = Visibility.Visible;
					break;
				case DevExpress.XtraScheduler.TimeMarkerVisibility.Never:
					TimeMarkerVisibility = Visibility.Collapsed;
					break;
				case DevExpress.XtraScheduler.TimeMarkerVisibility.TodayView:
					TimeMarkerVisibility = View.ActualVisibleIntervals.Contains(TodayInterval) ? Visibility.Visible : Visibility.Collapsed;
					break;
			}
		}
		protected abstract IEnumerable<DayCellContainerViewModel> GetCellContainers();
		protected abstract IEnumerable<AllDayCellContainerViewModel> GetAllDayCellContainers();
		protected abstract void CreateCellContainersCore();
		protected abstract int GetDayCount();
		protected abstract void UpdateFirstVisibleResourceIndex();
		#region IDayView implementations
		void IDayViewVisualData.UpdateTimeIndicators() {
			UpdateTimeIndicators();
		}
		void IDayViewVisualData.RecalcTimeMarkerVisibility() {
			RecalcTimeMarkerVisibility();
		}
		/// <summary>
		/// Clamps the view's top row time between the visible start and CalcMaxTopRowTime, converts
		/// it to a cell offset in proportion to the visible duration, and writes the clamped time
		/// back to the view. Cells are created on demand first. Example: range 8:00–18:00 with 20
		/// cells and a top row of 10:30 gives 2.5 / 10 * 20 = 5.
		/// </summary>
		void IDayViewVisualData.SetTopRowTime() {
			DayCellContainerViewModel container = GetCellContainers().FirstOrDefault();
			if (container == null)
				return;
			if (container.Cells == null)
				container.ForceCreateCells();
			TimeSpan topRowTime = View.TopRowTime;
			TimeSpan maxTopRowTime = CalcMaxTopRowTime();
			if (topRowTime < View.ActualVisibleTime.Start)
				topRowTime = View.ActualVisibleTime.Start;
			else if (maxTopRowTime < topRowTime)
				topRowTime = maxTopRowTime;
			if (container.Cells.Count < 1)
				return;
			VerticalScrollOffset = (double)(topRowTime - View.ActualVisibleTime.Start).Ticks / (double)View.ActualVisibleTime.Duration.Ticks * container.Cells.Count;
			View.SetTopRowTime(topRowTime);
		}
		/// <summary>
		/// Takes the time at offset plus viewport height, with the cell index capped at the last
		/// cell, and adds the fraction of that cell. Example: offset 5, height 8.25, 30-minute
		/// cells from 8:00: index 13.25 gives cell 13 at 14:30 plus 7.5 min = 14:37:30.
		/// </summary>
		TimeSpan IDayViewVisualData.CalcBottomRowTime() {
			DayCellContainerViewModel firstCellContainer = GetCellContainers().FirstOrDefault();
			if (firstCellContainer == null)
				return TimeSpan.Zero;
			var cells = firstCellContainer.Cells;
			if (cells == null) {
				firstCellContainer.ForceCreateCells();
				cells = firstCellContainer.Cells;
			}
			if (cells.Count == 0)
				return TimeSpan.Zero;
			double index = VerticalScrollOffset + ViewportHeight;
			int intIndex = Math.Min((int)index, cells.Count - 1);
			DayCellViewModel cell = cells[intIndex];
			DateTimeRange range = cell.Interval;
			return range.Start - firstCellContainer.BaseDate + TimeSpan.FromTicks((long)(range.GetDuration().Ticks * (index - intIndex)));
		}
		/// <summary>
		/// Returns the latest top row time that still fills the viewport: it counts back
		/// floor(height) cells from the last one and adds the unfilled share of that cell. Example:
		/// 20 half-hour cells from 8:00 with height 8.5 pick index 11 (13:30) and add 0.5 * 30 min
		/// = 13:45, which leaves 8.5 cells up to 18:00.
		/// </summary>
		TimeSpan CalcMaxTopRowTime() {
			DayCellContainerViewModel firstCellContainer = GetCellContainers().FirstOrDefault();
			if (firstCellContainer == null)
				return TimeSpan.Zero;
			var cells = firstCellContainer.Cells;
			if (cells == null) {
				firstCellContainer.ForceCreateCells();
				cells = firstCellContainer.Cells;
			}
			DateTime containerStart = firstCellContainer.BaseDate;
			int cellCount = cells.Count;
			if (cellCount == 0)
				return TimeSpan.Zero;
			int lastCellIndex = cellCount - 1;
			// With no measured height (NaN), or a viewport taller than all the cells, the end of
			// the last cell is used.
			if (double.IsNaN(ViewportHeight))
				return CreateMaxTopRowTimeFromCell(containerStart, cells[lastCellIndex]);
			int cellsVisibleCount = (int)Math.Floor(this.ViewportHeight);
			int firstVisibleCellIndex = lastCellIndex - cellsVisibleCount;
			if(firstVisibleCellIndex < 0 || firstVisibleCellIndex > lastCellIndex)
				return CreateMaxTopRowTimeFromCell(containerStart, cells[lastCellIndex]);
			DateTimeRange cellRange = cells[firstVisibleCellIndex].Interval;
			TimeSpan partialTime = TimeSpan.FromTicks((long)(cellRange.GetDuration().Ticks * (1 - (ViewportHeight - cellsVisibleCount))));
			return cellRange.Start - containerStart + partialTime;
		}
		/// <summary>
		/// Gives the time from the container's base date to the end of the given cell.
		/// </summary>
		TimeSpan CreateMaxTopRowTimeFromCell(DateTime containerStart, DayCellViewModel cell) {
			DateTimeRange dtr = cell.Interval;
			return dtr.Start - containerStart + dtr.GetDuration();
		}
		#endregion
	}
	#endregion
}
