using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DevExpress.Xpf.Scheduling.Internal {
	#region LimitIntervalCalculatorBase<T>
	public abstract class LimitIntervalCalculatorBase<T> : ILimitIntervalCalculator
		where T : ViewBase {
		DateTime start;
		readonly T view;
		protected LimitIntervalCalculatorBase(T view) {
			this.view = view;
		}
		public DateTime Start { get { return start; } }
		protected T View { get { return view; } }
		protected DevExpress.Mvvm.DateTimeRange LimitedRange { get { return view.Scheduler.LimitInterval; } }
		/// <summary>
		/// A zero-length limit window falls back to fixed days placed at its start.
		/// </summary>
		protected bool LimitedRangeHasZeroDuration { get { return DateTimeRangeHelper.GetDuration(LimitedRange) == TimeSpan.Zero; } }
		public bool CheckValidSelectedRange(DevExpress.Mvvm.DateTimeRange range) {
			return IntersectsWithExcludingBounds(range, LimitedRange);
		}
		public DateTime CoerceStart(DateTime start) {
			this.start = CoerceStartCore(start);
			return this.start;
		}
		public abstract DevExpress.Mvvm.DateTimeRange CreateTodaySelectedRange();
		public abstract DevExpress.Mvvm.DateTimeRange CreateShiftedSelectedRange(DateTime start);
		public abstract DevExpress.Mvvm.DateTimeRange CoerceSelectedInterval(DevExpress.Mvvm.DateTimeRange interval);
		protected abstract DateTime CoerceStartCore(DateTime start);
		protected DevExpress.Mvvm.DateTimeRange CreateRoundedRange(DevExpress.Mvvm.DateTimeRange range) {
			ITimeScale scale = View.GetBaseTimeScale();
			return new DevExpress.Mvvm.DateTimeRange(TimeScaleExtensions.Floor(scale, range.Start), TimeScaleExtensions.Ceil(scale, range.End));
		}
		protected DateTime GetStartOfWeek(DateTime date) {
			return DevExpress.XtraScheduler.Native.DateTimeHelper.GetStartOfWeekUI(date, View.Scheduler.FirstDayOfWeek);
		}
		/// <summary>
		/// Overlap that ignores bounds that only touch. Ranges with the same start still count as
		/// overlapping when one of them has zero length.
		/// </summary>
		protected bool IntersectsWithExcludingBounds(DevExpress.Mvvm.DateTimeRange left, DevExpress.Mvvm.DateTimeRange right) {
			return !left.IsEmpty && left.IsValid && !right.IsEmpty && right.IsValid
				   && (left.Start == right.Start && (DateTimeRangeHelper.GetDuration(left) == TimeSpan.Zero || DateTimeRangeHelper.GetDuration(right) == TimeSpan.Zero)
							|| (right.End > left.Start && right.Start < left.End));
		}
		/// <summary>
		/// Turns an exclusive end into the last tick inside the range; MinValue is returned as is
		/// to avoid underflow.
		/// </summary>
		protected virtual DateTime GetActualEnd(DateTime end) {
			return end == DateTime.MinValue ? end : end.AddTicks(-1);
		}
	}
	#endregion
	#region DayLimitIntervalCalculator
	public class DayLimitIntervalCalculator : LimitIntervalCalculatorBase<DayView> {
		IEnumerable<DateTime> days;
		public DayLimitIntervalCalculator(DayView view)
			: base(view) {
		}
		public IEnumerable<DateTime> Days { get { return days; } }
		public override DevExpress.Mvvm.DateTimeRange CreateTodaySelectedRange() {
			return View.CreateTodayRange(Start.Date);
		}
		public override DevExpress.Mvvm.DateTimeRange CreateShiftedSelectedRange(DateTime start) {
			SchedulerControl scheduler = View.Scheduler;
			// Shifts the selection by whole days between the new start and the first visible day.
			// If the shifted range runs past the limit, its end is clamped, and if the start is
			// also past the limit, it falls back to the last allowed day.
			TimeSpan spanDays = start.Date - scheduler.VisibleIntervals.First().Start.Date;
			if (spanDays == TimeSpan.Zero)
				return scheduler.SelectedInterval;
			DevExpress.Mvvm.DateTimeRange interval = scheduler.SelectedInterval;
			DateTime newStart = interval.Start.Add(spanDays);
			DateTime newEnd = interval.End.Add(spanDays);
			DateTime limitedEnd = LimitedRange.End;
			DateTime actualLimitedEnd = GetActualEnd(limitedEnd);
			if (GetActualEnd(newEnd) <= actualLimitedEnd)
				return new DevExpress.Mvvm.DateTimeRange(newStart, newEnd);
			if (newStart <= actualLimitedEnd)
				return new DevExpress.Mvvm.DateTimeRange(newStart, limitedEnd);
			else
				return View.CreateTodayRange(actualLimitedEnd.Date);
		}
		public override DevExpress.Mvvm.DateTimeRange CoerceSelectedInterval(DevExpress.Mvvm.DateTimeRange interval) {
			DateTime actualLimitedEnd = GetActualEnd(LimitedRange.End);
			if (interval.IsEmpty || !interval.IsValid || LimitedRangeHasZeroDuration)
				return View.CreateTodayRange(actualLimitedEnd.Date);
			// The intersection uses inclusive ends, and the result is rounded outward to the
			// view's time scale.
			DevExpress.Mvvm.DateTimeRange coercedInterval = new DevExpress.Mvvm.DateTimeRange(LimitedRange.Start, actualLimitedEnd).Intersect(new DevExpress.Mvvm.DateTimeRange(interval.Start, GetActualEnd(interval.End)));
			if (!coercedInterval.IsEmpty)
				return CreateRoundedRange(coercedInterval);
			else
				return View.CreateTodayRange(actualLimitedEnd.Date);
		}
		public IEnumerable<DateTime> CoerceDays(IEnumerable<DateTime> days) {
			// Null or empty input becomes a single day at the scheduler start.
			if (days == null || days.Count() < 1)
				return new ObservableCollection<DateTime>(DevExpress.Mvvm.Native.LinqExtensions.Yield<DateTime>(View.Scheduler.Start));
			DateTime limitedStart = LimitedRange.Start;
			if (LimitedRangeHasZeroDuration) {
				return CreateContinuousDays(limitedStart.Date, days.Count());
			}
			DateTime first = days.First();
			DateTime actualLimitedEnd = GetActualEnd(LimitedRange.End);
			// Days before the window are moved to start at its first day. If that still pushes
			// them past the window end, they are rebuilt as a continuous run of the same length.
			if (first < limitedStart.Date) {
				IEnumerable<DateTime> shifted = CreateShiftedDays(days, limitedStart);
				if (shifted.First() > actualLimitedEnd.Date) {
					return CreateContinuousDays(limitedStart.Date, days.Count());
				} else {
					return shifted;
				}
			}
			else if (first > actualLimitedEnd.Date) {
				return CreateShiftedDays(days, actualLimitedEnd);
			} else {
				return days;
			}
		}
		/// <summary>
		/// Only the first day is checked; newDays must not be empty.
		/// </summary>
		public bool CheckValidDays(ObservableCollection<DateTime> newDays) {
			DateTime actualStart = newDays[0];
			return actualStart >= LimitedRange.Start.Date && actualStart < LimitedRange.End;
		}
		/// <summary>
		/// Also updates Days so that it matches the returned start. Any shift that would leave the
		/// window keeps the view's current days instead.
		/// </summary>
		protected override DateTime CoerceStartCore(DateTime start) {
			DateTime limitedStart = LimitedRange.Start;
			if (LimitedRangeHasZeroDuration) {
				days = CreateContinuousDays(limitedStart.Date, View.DayCount);
				return limitedStart;
			}
			DateTime actualLimitedEnd = GetActualEnd(LimitedRange.End);
			if (start < limitedStart) {
				IEnumerable<DateTime> shifted = CreateShiftedDays(View.Days, limitedStart);
				if (shifted.First() > actualLimitedEnd.Date)
					days = CreateContinuousDays(limitedStart.Date, View.DayCount);
				else
					days = shifted.Last() < limitedStart ? View.Days : shifted;
				return days.First();
			}
			else if (start > actualLimitedEnd) {
				IEnumerable<DateTime> shifted = CreateShiftedDays(View.Days, actualLimitedEnd);
				days = shifted.First() > actualLimitedEnd ? View.Days : shifted;
				return days.First();
			} else {
				IEnumerable<DateTime> shifted = CreateShiftedDays(View.Days, start);
				if (shifted.First() > actualLimitedEnd.Date) {
					days = View.Days;
					return days.First();
				}
				else {
					days = shifted;
					return start;
				}
			}
		}
		IEnumerable<DateTime> CreateShiftedDays(IEnumerable<DateTime> days, DateTime start) {
			return DayViewDaysCalculator.CreateShiftedDays(days, start.Date);
		}
		IEnumerable<DateTime> CreateContinuousDays(DateTime start, int count) {
			return DayViewDaysCalculator.CreateContinuousDays(start, count);
		}
	}
	#endregion
}
