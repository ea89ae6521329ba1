/*
 * Resizes the primary appointment, at index 0, from a pointer hit. CalculateTime rejects hits on
 * another resource or hits with no mappable time, and otherwise stores the hit time and scale.
 * ChangeTime then lets the subclass move one edge and asks the view model whether the edit can
 * apply. The helpers clamp the moved edge so the start never passes the end and the end never
 * passes the start.
 */
using System;
using System.Collections.Generic;
using DevExpress.Mvvm;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Internal {
	internal abstract class AppointmentResizeCalculatorBase {
		public bool Calculate(AppointmentResizeContext context, ITimeScale baseTimeScale) {
			return CalculateTime(context, baseTimeScale)
				&& ChangeTime(context);
		}
		public IList<AppointmentItem> GetChangedAppointments(AppointmentResizeContext context) {
			IList<AppointmentDragResizeViewModel> items = context.ViewModels;
			Int32 itemsCount = items.Count;
			List<AppointmentItem> appointments = new List<AppointmentItem>();
			for(Int32 i = 0; i < itemsCount; i++)
				appointments.Add(items[i].GetChangedAppointment());
			return appointments;
		}
		protected abstract void ChangeViewModel(AppointmentResizeContext context);
		protected abstract ITimeScale GetActualTimeScale(AppointmentResizeContext context, ITimeScale baseTimeScale);
		protected abstract DateTime? CreateMouseHitTime(AppointmentResizeContext context);
		internal bool CalculateTime(AppointmentResizeContext context, ITimeScale baseTimeScale) {
			AppointmentDragResizeViewModel viewModel = context.ViewModels[0];
			if(viewModel.CheckChangeResource(context.PrimaryCellHitInfo.ViewModel.Resource))
				return false;
			DateTime? hitTime = CreateMouseHitTime(context);
			if(hitTime == null)
				return false;
			ITimeScale actualTimeScale = GetActualTimeScale(context, baseTimeScale);
			context.MouseHitTime = (DateTime)hitTime;
			context.HitTimeScale = actualTimeScale;
			return true;
		}
		internal bool ChangeTime(AppointmentResizeContext context) {
			ChangeViewModel(context);
			AppointmentDragResizeViewModel viewModel = context.ViewModels[0];
			viewModel.CalculateEditedAppointment();
			return viewModel.CanEditedAppointmentApply;
		}
		/// <summary>
		/// The all-day case takes the whole edge of the cell range. For example, dragging the start
		/// to a day after the appointment's end sets Start to that end, giving zero length.
		/// </summary>
		protected void ChangeAllDayCellViewModel(AppointmentDragResizeViewModel viewModel, ResizedSide resizedSide, DateTimeRange range) {
			if(resizedSide == ResizedSide.AtStartTime) {
				DateTime start = range.Start;
				DateTime end = viewModel.Appointment.End;
				viewModel.Start = start < end ? start : end;
			} else {
				DateTime end = range.End;
				DateTime start = viewModel.Appointment.Start;
				viewModel.End = end > start ? end : start;
			}
		}
		protected void ChangeTimeCellViewModel(AppointmentDragResizeViewModel viewModel, DateTime time, ResizedSide resizedSide, ITimeScale timeScale, Boolean snapToCell) {
			if(resizedSide == ResizedSide.AtStartTime)
				viewModel.Start = GetCellTimeStart(time, timeScale, snapToCell, viewModel.Appointment.End);
			else
				viewModel.End = GetCellTimeEnd(time, timeScale, snapToCell, viewModel.Appointment.Start);
		}
		/// <summary>
		/// Example: with an end of 10:00, a pointer at 9:40 with snapping, and a 30-minute scale
		/// that floors it to 9:30, the result is 9:30. A pointer at 10:10 returns 10:00 before any
		/// snapping.
		/// </summary>
		DateTime GetCellTimeStart(DateTime time, ITimeScale timeScale, Boolean snapToCell, DateTime maxTime) {
			if(time >= maxTime)
				return maxTime;
			if(!snapToCell)
				return time;
			time = timeScale.Floor(time);
			return time < maxTime ? time : maxTime;
		}
		/// <summary>
		/// Mirrors GetCellTimeStart: the end is ceiled up the scale and never goes below the
		/// appointment start.
		/// </summary>
		DateTime GetCellTimeEnd(DateTime time, ITimeScale timeScale, Boolean snapToCell, DateTime minTime) {
			if(time <= minTime)
				return minTime;
			if(!snapToCell)
				return time;
			time = timeScale.Ceil(time);
			return time > minTime ? time : minTime;
		}
	}
}
