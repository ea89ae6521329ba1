/*
 * Drag behavior for the timeline view. The pointer's X position within the hit cell gives the hit
 * time, the base time scale is used unchanged, and each moved appointment keeps its source
 * duration.
 */
using System;
using DevExpress.Mvvm;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Internal {
	internal class TimelineViewAppointmentDragCalculator : AppointmentDragCalculatorBase {
		public TimelineViewAppointmentDragCalculator(DragViewModelResourceCalculatorBase resourceCalculator)
			: base(resourceCalculator) {
		}
		protected override Boolean SupportPreciseMode { get { return true; } }
		protected override ITimeScale GetActualTimeScale(AppointmentDragContext context, ITimeScale baseTimeScale) {
			return baseTimeScale;
		}
		protected override DateTime? CreateMouseHitTime(SchedulerControl scheduler, ISchedulerHitInfo cellHitInfo) {
			System.Windows.Point hitPoint = cellHitInfo.HitPoint;
			System.Windows.FrameworkElement element = cellHitInfo.Element;
			// The hit point is in scheduler coordinates and is translated into the cell element's
			// coordinates so it can be measured against that element's width.
			System.Windows.Point eventPoint = scheduler.TranslatePoint(hitPoint, element);
			DateTimeRange interval = cellHitInfo.ViewModel.Interval;
			return DragResizeLayoutTimeCalculator.TryHorizontalCreate(interval.Start, interval.GetDuration(), eventPoint, element.RenderSize);
		}
		protected override void ChangePrimaryViewModelTime(AppointmentDragContext context, ITimeScale baseTimeScale) {
			AppointmentDragResizeViewModel viewModel = context.ViewModels[0];
			AppointmentItem sourceAppointment = viewModel.Appointment;
			// Snap mode places the start at the hit cell start plus the stored offset; any other
			// mode uses the context's precise start time.
			DateTime start = context.Mode == AppointmentDragResizeMode.SnapToCell ? CreatePrimaryStartTime(context) : context.PrecisedStartHitTime;
			DateTime end = start + sourceAppointment.Duration;
			viewModel.Start = start;
			viewModel.End = end;
			// An all-day appointment stays all-day only when it still starts at midnight and has a
			// positive length.
			if(sourceAppointment.AllDay)
				viewModel.AllDay = end > start && start.TimeOfDay.Ticks == 0;
		}
		protected override void ChangeSecondaryViewModelTime(AppointmentDragContext context, ITimeScale baseTimeScale, AppointmentDragResizeViewModel secondaryViewModel) {
			AppointmentDragResizeViewModel primaryViewModel = context.ViewModels[0];
			AppointmentItem primaryAppointment = primaryViewModel.Appointment;
			AppointmentItem secondaryAppointment = secondaryViewModel.Appointment;
			// Secondaries keep their original gap from the primary: a primary moved from 9:00 to
			// 13:00, with a secondary at 10:30, puts the secondary at 14:30.
			DateTime start = primaryViewModel.Start + (secondaryAppointment.Start - primaryAppointment.Start);
			DateTime end = start + secondaryAppointment.Duration;
			secondaryViewModel.Start = start;
			secondaryViewModel.End = end;
			if(secondaryAppointment.AllDay)
				secondaryViewModel.AllDay = end > start && start.TimeOfDay.Ticks == 0;
		}
	}
}
