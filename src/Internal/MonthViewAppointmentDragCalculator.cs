/*
 * Month-view drag hooks: the base time scale is used unchanged, precise mode is off, and the mouse
 * is mapped horizontally across the hit cell's interval. The primary view model starts at the base
 * class's cell-based start time and keeps its duration. Each other view model keeps its own
 * duration and its start distance from the primary.
 */
using DevExpress.Mvvm;
using System;
using System.Windows;
using DevExpress.XtraScheduler.Native;
namespace DevExpress.Xpf.Scheduling.Internal {
	class MonthViewAppointmentDragCalculator : AppointmentDragCalculatorBase {
		public MonthViewAppointmentDragCalculator(DragViewModelResourceCalculatorBase resourceCalculator) 
			: base(resourceCalculator) {
		}
		protected override bool SupportPreciseMode { get { return false; } }
		protected override ITimeScale GetActualTimeScale(AppointmentDragContext context, ITimeScale baseTimeScale) {
			return baseTimeScale;
		}
		protected override DateTime? CreateMouseHitTime(SchedulerControl scheduler, ISchedulerHitInfo cellHitInfo) {
			Point xpfHitPoint = cellHitInfo.HitPoint;
			FrameworkElement coreCellVisual = cellHitInfo.Element;
			Point newCellHitPoint = scheduler.TranslatePoint(xpfHitPoint, coreCellVisual);
			DateTimeRange newCellInterval = cellHitInfo.ViewModel.Interval;
			return DragResizeLayoutTimeCalculator.TryHorizontalCreate(newCellInterval.Start, DateTimeRangeHelper.GetDuration(newCellInterval), newCellHitPoint, coreCellVisual.RenderSize);
		}
		protected override void ChangePrimaryViewModelTime(AppointmentDragContext context, ITimeScale baseTimeScale) {
			AppointmentDragResizeViewModel primaryViewModel = context.ViewModels[0];
			DateTime primaryStart = CreatePrimaryStartTime(context);
			primaryViewModel.Start = primaryStart;
			primaryViewModel.End = primaryStart + primaryViewModel.Appointment.Duration;
		}
		protected override void ChangeSecondaryViewModelTime(AppointmentDragContext context, ITimeScale baseTimeScale, AppointmentDragResizeViewModel secondaryViewModel) {
			AppointmentDragResizeViewModel primaryViewModel = context.ViewModels[0];
			AppointmentItem primaryAppointment = primaryViewModel.Appointment;
			AppointmentItem secondaryAppointment = secondaryViewModel.Appointment;
			DateTime primaryModelStart = primaryViewModel.Start;
			// Uses primaryViewModel.Start, so the primary must be placed first. For example, a
			// secondary that began 1 day after the primary begins 1 day after the primary's new
			// start.
			DateTime secondaryStart = primaryModelStart + (secondaryAppointment.Start - primaryAppointment.Start);
			secondaryViewModel.Start = secondaryStart;
			secondaryViewModel.End = secondaryStart + secondaryAppointment.Duration;
		}
	}
}
