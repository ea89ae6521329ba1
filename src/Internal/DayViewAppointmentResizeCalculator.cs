/*
 * Supplies day-view hooks for AppointmentResizeCalculatorBase: the time scale, the time under the
 * mouse while an edge is dragged, and the change to the primary view model. Time cells map the
 * mouse vertically and all-day cells map it horizontally. The time ruler supplies a time of day,
 * which is joined to the appointment's original start date. All-day hits use a whole-day scale.
 */
using System;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.XtraScheduler;
namespace DevExpress.Xpf.Scheduling.Internal {
	class DayViewAppointmentResizeCalculator : AppointmentResizeCalculatorBase {
		readonly bool showAllDayArea;
		public DayViewAppointmentResizeCalculator(bool showAllDayArea) {
			this.showAllDayArea = showAllDayArea;
		}
		internal bool ShowAllDayArea { get { return showAllDayArea; } }
		protected override ITimeScale GetActualTimeScale(AppointmentResizeContext context, ITimeScale baseTimeScale) {
			if (context.PrimaryCellHitInfo.HitTestType == SchedulerHitTestType.AllDayArea)
				return new TimeScaleDay();
			return baseTimeScale;
		}
		protected override DateTime? CreateMouseHitTime(AppointmentResizeContext context) {
			ISchedulerHitInfo hitInfo = context.PrimaryCellHitInfo;
			AppointmentDragResizeViewModel primaryViewModel = context.ViewModels[0];
			switch (hitInfo.HitTestType) {
				case SchedulerHitTestType.Cell: {
					FrameworkElement coreCellVisual = hitInfo.Element;
					Point newCellHitPoint = primaryViewModel.Scheduler.TranslatePoint(hitInfo.HitPoint, coreCellVisual);
					DateTimeRange newCellInterval = (hitInfo.ViewModel).Interval;
					return DragResizeLayoutTimeCalculator.TryVerticalCreate(newCellInterval.Start, DateTimeRangeHelper.GetDuration(newCellInterval), newCellHitPoint, coreCellVisual.RenderSize);
				}
				case SchedulerHitTestType.AllDayArea: {
					FrameworkElement coreCellVisual = hitInfo.Element;
					Point newCellHitPoint = primaryViewModel.Scheduler.TranslatePoint(hitInfo.HitPoint, coreCellVisual);
					DateTimeRange newCellInterval = (hitInfo.ViewModel).Interval;
					return DragResizeLayoutTimeCalculator.TryHorizontalCreate(newCellInterval.Start, DateTimeRangeHelper.GetDuration(newCellInterval), newCellHitPoint, coreCellVisual.RenderSize);
				}
				// The ruler cell's time and scale give the time of day, which is added to the date
				// of the appointment's start. For example, a ruler hit at 14:30 on an appointment
				// starting at 09:00 gives 14:30 on that date. Other hit types, a ruler hit without
				// a ruler view model, or a failed mapping all return null.
				case SchedulerHitTestType.Ruler: {
					TimeRulerCellViewModel timeRulerCellViewModel = hitInfo.ViewModel as TimeRulerCellViewModel;
					if (timeRulerCellViewModel != null) {
						FrameworkElement element = hitInfo.Element;
						Point point = primaryViewModel.Scheduler.TranslatePoint(hitInfo.HitPoint, element);
						DateTime date = primaryViewModel.Appointment.Start;
						DateTime? rulerTime = DragResizeLayoutTimeCalculator.TryVerticalCreate(timeRulerCellViewModel.Time, timeRulerCellViewModel.TimeScale, 
																					   point, element.RenderSize);
						if (rulerTime != null)
							return new DateTime?(date.Date + ((DateTime)rulerTime).TimeOfDay);
					}
					break;
				}
			}
			return null;
		}
		protected override void ChangeViewModel(AppointmentResizeContext context) {
			AppointmentDragResizeViewModel primaryViewModel = context.ViewModels[0];
			ISchedulerHitInfo hitInfo = context.PrimaryCellHitInfo;
			// In the all-day area the edge moves by the hit day cell's interval. AllDay stays on
			// if the appointment was all-day, or turns on when the new span reaches one day.
			if (hitInfo.HitTestType == SchedulerHitTestType.AllDayArea) {
				ChangeAllDayCellViewModel(primaryViewModel, context.ResizedSide, hitInfo.ViewModel.Interval);
				primaryViewModel.AllDay = primaryViewModel.Appointment.AllDay || primaryViewModel.End - primaryViewModel.Start >= TimeSpan.FromDays(1);
			} else {
				ChangeTimeCellViewModel(primaryViewModel, context.MouseHitTime, context.ResizedSide, context.HitTimeScale, context.Mode == AppointmentDragResizeMode.SnapToCell);
				primaryViewModel.AllDay = ShowAllDayArea && primaryViewModel.End - primaryViewModel.Start >= TimeSpan.FromDays(1);
			}
		}
	}
}
