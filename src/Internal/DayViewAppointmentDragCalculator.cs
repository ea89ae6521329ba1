/*
 * Computes new appointment times while a drag runs in a day-style view. Time cells map the mouse
 * vertically, and the optional all-day area maps it horizontally with a day time scale. The first
 * view model in the context is the primary and is placed first. Every other view model is then
 * placed from the primary's new start plus its original offset. When showAllDayArea is set, moving
 * into or out of the all-day area also sets AllDay; otherwise only start and end change.
 */
using DevExpress.Mvvm;
using System;
using System.Windows;
using DevExpress.XtraScheduler.Native;
namespace DevExpress.Xpf.Scheduling.Internal {
	class DayViewAppointmentDragCalculator : AppointmentDragCalculatorBase {
		readonly bool showAllDayArea;
		public DayViewAppointmentDragCalculator(DragViewModelResourceCalculatorBase resourceCalculator, bool showAllDayArea) 
			: base(resourceCalculator) {
				this.showAllDayArea = showAllDayArea;
		}
		protected override bool SupportPreciseMode { get { return true; } }
		internal bool ShowAllDayArea { get { return showAllDayArea; } }
		/// <summary>
		/// Hits in the all-day area use a whole-day scale instead of the view's base scale.
		/// </summary>
		protected override ITimeScale GetActualTimeScale(AppointmentDragContext context, ITimeScale baseTimeScale) {
			if (context.PrimaryCellHitInfo.HitTestType == SchedulerHitTestType.AllDayArea)
				return new TimeScaleDay();
			return baseTimeScale;
		}
		/// <summary>
		/// The hit point is translated from scheduler coordinates into the hit cell's own
		/// coordinates. It is then mapped across the cell's interval, horizontally for an all-day
		/// cell and vertically for a time cell. The nullable result lets the layout calculator
		/// report that it cannot place the point.
		/// </summary>
		protected override DateTime? CreateMouseHitTime(SchedulerControl scheduler, ISchedulerHitInfo cellHitInfo) {
			Point xpfHitPoint = cellHitInfo.HitPoint;
			FrameworkElement coreCellVisual = cellHitInfo.Element;
			Point newCellHitPoint = scheduler.TranslatePoint(xpfHitPoint, coreCellVisual);
			DateTimeRange newCellInterval = cellHitInfo.ViewModel.Interval;
			if (cellHitInfo.HitTestType == SchedulerHitTestType.AllDayArea) {
				return DragResizeLayoutTimeCalculator.TryHorizontalCreate(newCellInterval.Start, DateTimeRangeHelper.GetDuration(newCellInterval), newCellHitPoint, coreCellVisual.RenderSize);
			}
			return DragResizeLayoutTimeCalculator.TryVerticalCreate(newCellInterval.Start, DateTimeRangeHelper.GetDuration(newCellInterval), newCellHitPoint, coreCellVisual.RenderSize);
		}
		protected override void ChangePrimaryViewModelTime(AppointmentDragContext context, ITimeScale baseTimeScale) {
			AppointmentDragResizeViewModel primaryViewModel = context.ViewModels[0];
			AppointmentItem primaryAppointment = primaryViewModel.Appointment;
			DateTimeRange newCellInterval = context.PrimaryCellHitInfo.ViewModel.Interval;
			// An appointment counts as long when it is flagged AllDay or lasts at least one day;
			// for example, 24 hours counts but 23 hours does not.
			bool allDayOrLongTerm = primaryAppointment.AllDay || primaryAppointment.Duration >= TimeSpan.FromDays(1);
			if (showAllDayArea) {
				if (context.PrimaryCellHitInfo.HitTestType == SchedulerHitTestType.AllDayArea) {
					// Dropped in the all-day area, a long item keeps PrimaryAppointmentOffset from
					// the cell start, while a short item starts at the cell start. Both keep their
					// duration and become all-day.
					if (allDayOrLongTerm) {
						primaryViewModel.Start = newCellInterval.Start + context.PrimaryAppointmentOffset;
						primaryViewModel.End = primaryViewModel.Start + primaryAppointment.Duration;
					}
					else {
						primaryViewModel.Start = newCellInterval.Start;
						primaryViewModel.End = primaryViewModel.Start + primaryAppointment.Duration;
					}
					primaryViewModel.AllDay = true;
					return;
				}
				// A long item dropped on a time cell is cut to that cell's length, so a 30-minute
				// cell makes a two-day item 30 minutes long. It starts at the cell start when
				// snapping, otherwise at the mouse time.
				if (allDayOrLongTerm) {
					if (context.Mode == AppointmentDragResizeMode.SnapToCell) {
						primaryViewModel.Start = newCellInterval.Start;
						primaryViewModel.End = primaryViewModel.Start + DateTimeRangeHelper.GetDuration(newCellInterval);
					} else {
						primaryViewModel.Start = context.MouseHitTime;
						primaryViewModel.End = primaryViewModel.Start + DateTimeRangeHelper.GetDuration(newCellInterval);
					}
				} else if (context.Mode == AppointmentDragResizeMode.SnapToCell) {
					primaryViewModel.Start = newCellInterval.Start + context.PrimaryAppointmentOffset;
					primaryViewModel.End = primaryViewModel.Start + primaryAppointment.Duration;
				} else {
					primaryViewModel.Start = context.PrecisedStartHitTime;
					primaryViewModel.End = primaryViewModel.Start + primaryAppointment.Duration;
				}
				primaryViewModel.AllDay = false;
				return;
			}
			// Without an all-day area, only the start moves, either snapped through the base
			// helper or precise. The duration is kept and AllDay is left unchanged.
			DateTime primaryStart = context.Mode == AppointmentDragResizeMode.SnapToCell ? CreatePrimaryStartTime(context) : context.PrecisedStartHitTime;
			primaryViewModel.Start = primaryStart;
			primaryViewModel.End = primaryStart + primaryAppointment.Duration;
		}
		protected override void ChangeSecondaryViewModelTime(AppointmentDragContext context, ITimeScale baseTimeScale, AppointmentDragResizeViewModel secondaryViewModel) {
			AppointmentDragResizeViewModel primaryViewModel = context.ViewModels[0];
			AppointmentItem primaryAppointment = primaryViewModel.Appointment;
			AppointmentItem secondaryAppointment = secondaryViewModel.Appointment;
			DateTimeRange oldCellInterval = context.PrimaryCellHitInfo.ViewModel.Interval;
			// Each secondary keeps its start distance from the primary, measured from
			// primaryViewModel.Start, so the primary must already be placed. For example, a
			// secondary that began 2 hours after the primary begins 2 hours after the primary's
			// new start.
			TimeSpan secondaryOffset = secondaryAppointment.Start - primaryAppointment.Start;
			bool primaryAllDayOrLongTerm = primaryAppointment.AllDay || primaryAppointment.Duration >= TimeSpan.FromDays(1);
			bool secondaryAllDayOrLongTerm = secondaryAppointment.AllDay || secondaryAppointment.Duration >= TimeSpan.FromDays(1);
			if (showAllDayArea) {
				if (context.PrimaryCellHitInfo.HitTestType == SchedulerHitTestType.AllDayArea) {
					// If a long primary stays on the same calendar day in the all-day area, short
					// secondaries keep their original times and stay timed.
					if (primaryAllDayOrLongTerm && !secondaryAllDayOrLongTerm) {
						DateTime primaryAppointmentStart = primaryAppointment.Start;
						if (primaryAppointmentStart.Date == primaryViewModel.Start.Date) {
							secondaryViewModel.Start = secondaryAppointment.Start;
							secondaryViewModel.End = secondaryAppointment.End;
							secondaryViewModel.AllDay = false;
							return;
						}
					}
					// Otherwise the secondary follows the primary by its offset, keeps its own
					// duration and becomes all-day.
					secondaryViewModel.Start = primaryViewModel.Start + secondaryOffset;
					secondaryViewModel.End = secondaryViewModel.Start + secondaryAppointment.Duration;
					secondaryViewModel.AllDay = true;
				}
				else if (!primaryAllDayOrLongTerm && secondaryAllDayOrLongTerm) {
					if (primaryAppointment.Start == primaryViewModel.Start) {
						secondaryViewModel.Start = secondaryAppointment.Start;
						secondaryViewModel.End = secondaryAppointment.End;
						secondaryViewModel.AllDay = true;
					} else {
						secondaryViewModel.Start = primaryViewModel.Start + secondaryOffset;
						secondaryViewModel.End = secondaryViewModel.Start + DateTimeRangeHelper.GetDuration(oldCellInterval);
						secondaryViewModel.AllDay = false;
					}
				}
				else if (primaryAllDayOrLongTerm && secondaryAllDayOrLongTerm) {
					secondaryViewModel.Start = primaryViewModel.Start + secondaryOffset;
					secondaryViewModel.End = secondaryViewModel.Start + (primaryViewModel.End - primaryViewModel.Start);
					secondaryViewModel.AllDay = false;
				}
				else {
					secondaryViewModel.Start = primaryViewModel.Start + secondaryOffset;
					secondaryViewModel.End = secondaryViewModel.Start + secondaryAppointment.Duration;
					secondaryViewModel.AllDay = false;
				}
			}
			else {
				secondaryViewModel.Start = primaryViewModel.Start + secondaryOffset;
				secondaryViewModel.End = secondaryViewModel.Start + secondaryAppointment.Duration;
			}
		}
	}
}
