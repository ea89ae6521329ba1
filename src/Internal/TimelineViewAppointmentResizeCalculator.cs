/*
 * Timeline resize: the pointer's X position within the hit cell becomes the hit time, and the base
 * scale is used as is.
 */
using System;
using DevExpress.Mvvm;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Internal {
	internal class TimelineViewAppointmentResizeCalculator : AppointmentResizeCalculatorBase {
		protected override ITimeScale GetActualTimeScale(AppointmentResizeContext context, ITimeScale baseTimeScale) {
			return baseTimeScale;
		}
		protected override DateTime? CreateMouseHitTime(AppointmentResizeContext context) {
			ISchedulerHitInfo cellHitInfo = context.PrimaryCellHitInfo;
			System.Windows.FrameworkElement element = cellHitInfo.Element;
			System.Windows.Point hitPoint = context.ViewModels[0].Scheduler.TranslatePoint(cellHitInfo.HitPoint, element);
			DateTimeRange interval = cellHitInfo.ViewModel.Interval;
			return DragResizeLayoutTimeCalculator.TryHorizontalCreate(interval.Start, interval.GetDuration(), hitPoint, element.RenderSize);
		}
		protected override void ChangeViewModel(AppointmentResizeContext context) {
			AppointmentDragResizeViewModel viewModel = context.ViewModels[0];
			// Snapping to the time scale happens only in SnapToCell mode.
			ChangeTimeCellViewModel(viewModel, context.MouseHitTime, context.ResizedSide,
				context.HitTimeScale, context.Mode == AppointmentDragResizeMode.SnapToCell);
			// All-day survives only for an all-day source whose new start is at midnight and whose
			// end is after its start.
			viewModel.AllDay = viewModel.Appointment.AllDay && viewModel.End > viewModel.Start && viewModel.Start.TimeOfDay.Ticks == 0;
		}
	}
}
