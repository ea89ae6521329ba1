/*
 * Month-view resize hooks. Dragging the start edge takes the hit cell's start, and any other side
 * takes the cell's end, so edges land on cell boundaries. The primary view model is then changed
 * with the all-day cell logic.
 */
using System;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.VisualData;
namespace DevExpress.Xpf.Scheduling.Internal {
	class MonthViewAppointmentResizeCalculator : AppointmentResizeCalculatorBase {
		protected override DateTime? CreateMouseHitTime(AppointmentResizeContext context) {
			DateTime dt;
			if (context.ResizedSide != XtraScheduler.ResizedSide.Start) {
				DateTimeRange mouseCellInterval = context.PrimaryCellHitInfo.ViewModel.Interval;
				dt = mouseCellInterval.End;
			} else {
				dt = context.PrimaryCellHitInfo.ViewModel.Interval.Start;
			}
			return dt;
		}
		protected override ITimeScale GetActualTimeScale(AppointmentResizeContext context, ITimeScale baseTimeScale) {
			return baseTimeScale;
		}
		protected override void ChangeViewModel(AppointmentResizeContext context) {
			ChangeAllDayCellViewModel(context.ViewModels[0], context.ResizedSide, context.PrimaryCellHitInfo.ViewModel.Interval);
		}
	}
}
