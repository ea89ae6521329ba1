/*
 * Keeps a view's start and selected interval inside the scheduler's LimitInterval, which is read
 * again on every call. CoerceStart stores the coerced start. The day calculator also stores its
 * days, and the timeline calculator stores a scale interval. CreateTodaySelectedRange and the
 * timeline's shift rely on these stored values, so CoerceStart must run first. Exclusive ends
 * become last ticks through GetActualEnd, are intersected with the limit, then rounded outward on
 * the view's time scale. WeekRoundedRangeCalculator separately widens a range to whole weeks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Xpf.Scheduling.Internal {
	#region LimitIntervalCalculatorBase<T>
	public abstract class LimitIntervalCalculatorBase<T> : ILimitIntervalCalculator
		where T : ViewBase {
		/// <summary>
		/// Holds the last value returned by CoerceStart; it is default(DateTime) until CoerceStart
		/// is first called.
		/// </summary>
		DateTime start;
		readonly T view;
		protected LimitIntervalCalculatorBase(T view) {
			this.view = view;
		}
		public DateTime Start { get { return start; } }
		protected T View { get { return view; } }
		protected DevExpress.Mvvm.DateTimeRange LimitedRange { get { return view.Scheduler.LimitInterval; } }
		/// <summary>
		/// When the limit's start equals its end, each Coerce method falls back to a range or day
		/// at one end of the limit.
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
		/// <summary>
		/// Floors the start and ceils the end on the view's base time scale.
		/// </summary>
		protected DevExpress.Mvvm.DateTimeRange CreateRoundedRange(DevExpress.Mvvm.DateTimeRange range) {
			ITimeScale scale = View.GetBaseTimeScale();
			return new DevExpress.Mvvm.DateTimeRange(TimeScaleExtensions.Floor(scale, range.Start), TimeScaleExtensions.Ceil(scale, range.End));
		}
		protected DateTime GetStartOfWeek(DateTime date) {
			return DevExpress.XtraScheduler.Native.DateTimeHelper.GetStartOfWeekUI(date, View.Scheduler.FirstDayOfWeek);
		}
		/// <summary>
		/// Both ranges must be non-empty and valid. They match when they share a start and either
		/// has zero duration, or when they overlap with touching ends excluded. Example: 9-10 and
		/// 10-11 do not match; 9-11 and 10-12 do.
		/// </summary>
		protected bool IntersectsWithExcludingBounds(DevExpress.Mvvm.DateTimeRange left, DevExpress.Mvvm.DateTimeRange right) {
			return !left.IsEmpty && left.IsValid && !right.IsEmpty && right.IsValid
				   && (left.Start == right.Start && (DateTimeRangeHelper.GetDuration(left) == TimeSpan.Zero || DateTimeRangeHelper.GetDuration(right) == TimeSpan.Zero)
							|| (right.End > left.Start && right.Start < left.End));
		}
		/// <summary>
		/// Turns an exclusive end into the last tick inside the range, so an end of 00:00 becomes
		/// 23:59:59.9999999 of the day before. MinValue is returned unchanged because it cannot
		/// step back.
		/// </summary>
		protected virtual DateTime GetActualEnd(DateTime end) {
			return end == DateTime.MinValue ? end : end.AddTicks(-1);
		}
	}
	#endregion
	#region DayLimitIntervalCalculator
	public class DayLimitIntervalCalculator : LimitIntervalCalculatorBase<DayView> {
		/// <summary>
		/// CoerceStartCore sets this as a side effect alongside the start it returns.
		/// </summary>
		IEnumerable<DateTime> days;
		public DayLimitIntervalCalculator(DayView view)
			: base(view) {
		}
		public IEnumerable<DateTime> Days { get { return days; } }
		public override DevExpress.Mvvm.DateTimeRange CreateTodaySelectedRange() {
			return View.CreateTodayRange(Start.Date);
		}
		/// <summary>
		/// Needs at least one visible interval. The shift counts whole days from the first visible
		/// date to the new start. Example: the limit ends at 00:00 of day 10, and a selection from
		/// 22:00 on day 8 to 02:00 on day 9 is shifted one day. Its end then passes the limit's
		/// last tick but its start does not, so the result is 22:00 on day 9 to 00:00 on day 10.
		/// </summary>
		public override DevExpress.Mvvm.DateTimeRange CreateShiftedSelectedRange(DateTime start) {
			SchedulerControl scheduler = View.Scheduler;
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
		/// <summary>
		/// An empty or invalid interval, or a zero-duration limit, gives today's range on the
		/// limit's last day. Otherwise both ranges are intersected on last-tick ends and rounded,
		/// and an empty overlap falls back the same way.
		/// </summary>
		public override DevExpress.Mvvm.DateTimeRange CoerceSelectedInterval(DevExpress.Mvvm.DateTimeRange interval) {
			DateTime actualLimitedEnd = GetActualEnd(LimitedRange.End);
			if (interval.IsEmpty || !interval.IsValid || LimitedRangeHasZeroDuration)
				return View.CreateTodayRange(actualLimitedEnd.Date);
			DevExpress.Mvvm.DateTimeRange coercedInterval = new DevExpress.Mvvm.DateTimeRange(LimitedRange.Start, actualLimitedEnd).Intersect(new DevExpress.Mvvm.DateTimeRange(interval.Start, GetActualEnd(interval.End)));
			if (!coercedInterval.IsEmpty)
				return CreateRoundedRange(coercedInterval);
			else
				return View.CreateTodayRange(actualLimitedEnd.Date);
		}
		/// <summary>
		/// Null or empty input gives a one-item collection holding the scheduler start. Only the
		/// first day is compared with the limit: earlier runs are shifted to the limit start, later
		/// runs to the last limit day, and runs inside are returned unchanged.
		/// </summary>
		public IEnumerable<DateTime> CoerceDays(IEnumerable<DateTime> days) {
			if (days == null || days.Count() < 1)
				return new ObservableCollection<DateTime>(DevExpress.Mvvm.Native.LinqExtensions.Yield<DateTime>(View.Scheduler.Start));
			DateTime limitedStart = LimitedRange.Start;
			if (LimitedRangeHasZeroDuration) {
				return CreateContinuousDays(limitedStart.Date, days.Count());
			}
			DateTime first = days.First();
			DateTime actualLimitedEnd = GetActualEnd(LimitedRange.End);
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
		/// Needs at least one entry and checks only the first. It must fall on or after the limit's
		/// start date and before the exclusive limit end.
		/// </summary>
		public bool CheckValidDays(ObservableCollection<DateTime> newDays) {
			DateTime actualStart = newDays[0];
			return actualStart >= LimitedRange.Start.Date && actualStart < LimitedRange.End;
		}
		/// <summary>
		/// Picks the days as well as the start. A zero-duration limit gives a run of DayCount days
		/// from the limit's start date, and the limit start itself is returned.
		/// </summary>
		protected override DateTime CoerceStartCore(DateTime start) {
			DateTime limitedStart = LimitedRange.Start;
			if (LimitedRangeHasZeroDuration) {
				days = CreateContinuousDays(limitedStart.Date, View.DayCount);
				return limitedStart;
			}
			DateTime actualLimitedEnd = GetActualEnd(LimitedRange.End);
			// Before the limit: the view's days are moved to the limit start. If that passes the
			// last limit day, a fresh run from the limit date is used; if the moved run ends
			// before the limit start, the view's own days are kept.
			if (start < limitedStart) {
				IEnumerable<DateTime> shifted = CreateShiftedDays(View.Days, limitedStart);
				if (shifted.First() > actualLimitedEnd.Date)
					days = CreateContinuousDays(limitedStart.Date, View.DayCount);
				else
					days = shifted.Last() < limitedStart ? View.Days : shifted;
				return days.First();
			}
			else if (start > actualLimitedEnd) {
				// After the limit: the days are moved to the date of the limit's last tick, and
				// the view's own days are kept if the move still lands beyond it.
				IEnumerable<DateTime> shifted = CreateShiftedDays(View.Days, actualLimitedEnd);
				days = shifted.First() > actualLimitedEnd ? View.Days : shifted;
				return days.First();
			} else {
				// Inside the limit, start itself is returned unless the moved days would begin
				// after the last limit day, in which case the view's days are kept.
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
    public class MonthLimitIntervalCalculator : LimitIntervalCalculatorBase<MonthView> {
        /// <summary>
        /// One WeekSpan per shown week, so six weeks of seven days span 42 days.
        /// </summary>
        TimeSpan MonthSpan { get { return TimeSpan.FromTicks(DateTimeHelper.WeekSpan.Ticks * View.WeekCount); } }
        public MonthLimitIntervalCalculator(MonthView view) : base(view) { }
        /// <summary>
        /// Compares calendar dates with an exclusive end date. A limit ending at 12:00 on day 10
        /// still excludes day 10.
        /// </summary>
        public bool CheckValidDate(DateTime date) {
            return date.Date >= LimitedRange.Start.Date && date.Date < LimitedRange.End.Date;
        }
        public DateTime GetActualLimitedEnd() {
            return GetActualEnd(LimitedRange.End);
        }
        public override DateTimeRange CreateTodaySelectedRange() {
            return View.CreateTodayRange(Start.Date);
        }
        /// <summary>
        /// Needs at least one visible interval. The shift runs from the first visible start to the
        /// week start of the new date; a positive shift means a move forward.
        /// </summary>
        public override DateTimeRange CreateShiftedSelectedRange(DateTime start) {
            SchedulerControl scheduler = View.Scheduler;
            TimeSpan shift = GetStartOfWeek(start) - scheduler.VisibleIntervals.First().Start;
            if(shift == TimeSpan.Zero)
                return scheduler.SelectedInterval;
            return shift > TimeSpan.Zero ? CreateDownShiftedSelectedRange(shift) : CreateUpShiftedSelectedRange(shift);
        }
        /// <summary>
        /// When there is no overlap, today's range falls on the limit start if the interval ended
        /// before the limit, otherwise on the limit's last day.
        /// </summary>
        public override DateTimeRange CoerceSelectedInterval(DateTimeRange interval) {
            var limitedStart = LimitedRange.Start;
            if(interval.IsEmpty || !interval.IsValid || LimitedRangeHasZeroDuration)
                return View.CreateTodayRange(limitedStart.Date);
            var limitedEnd = GetActualEnd(LimitedRange.End);
            var actualEnd = GetActualEnd(interval.End);
            var range = new DateTimeRange(limitedStart, limitedEnd).Intersect(new DateTimeRange(interval.Start, actualEnd));
            return range.IsEmpty
                ? View.CreateTodayRange(actualEnd < limitedStart ? limitedStart.Date : limitedEnd.Date)
                : CreateRoundedRange(range);
        }
        /// <summary>
        /// A start equal to the limit end is kept; only a later one moves to the date of the
        /// limit's last tick.
        /// </summary>
        protected override DateTime CoerceStartCore(DateTime start) {
            var limitedStart = LimitedRange.Start;
            if(start < limitedStart || LimitedRangeHasZeroDuration)
                return limitedStart;
            var limitedEnd = LimitedRange.End;
            return start <= limitedEnd ? start : GetActualEnd(limitedEnd).Date;
        }
        /// <summary>
        /// Covers MonthSpan from the week start of the stored Start, clipped to the limit; the
        /// start is truncated to a date and the end is a last tick.
        /// </summary>
        DateTimeRange CreateActualVisibleRange() {
            var start = GetStartOfWeek(Start);
            var range = DateTimeRange.Intersect(new DateTimeRange(start, start + MonthSpan), LimitedRange);
            return new DateTimeRange(range.Start.Date, GetActualEnd(range.End));
        }
        /// <summary>
        /// If the shifted selection misses the visible range, the selection is kept when it starts
        /// on or before the visible start; otherwise today's range at the visible start is used.
        /// </summary>
        DateTimeRange CreateUpShiftedSelectedRange(TimeSpan shift) {
            DateTimeRange selectedRange = View.Scheduler.SelectedInterval;
            DateTimeRange actualRange = CreateActualVisibleRange();
            DateTimeRange actualSelectedRange = CreateShiftedRange(selectedRange, shift).Intersect(actualRange);
            if(!actualSelectedRange.IsEmpty)
                return CreateRoundedRange(actualSelectedRange);
            DateTime actualStart = actualRange.Start;
            return selectedRange.Start.Date <= actualStart
                ? selectedRange
                : View.CreateTodayRange(actualStart);
        }
        /// <summary>
        /// Tries the full shift, then one week less on each pass. Example: a three-week shift tries
        /// three, two, then one week. A pass returns when the shifted selection overlaps the
        /// visible range, or today at the visible end once its week begins before that end.
        /// </summary>
        DateTimeRange CreateDownShiftedSelectedRange(TimeSpan shift) {
            DateTimeRange actualRange = CreateActualVisibleRange();
            DateTime actualEnd = actualRange.End;
            while(shift > TimeSpan.Zero) {
                DateTimeRange shiftedRange = CreateShiftedRange(View.Scheduler.SelectedInterval, shift);
                DateTimeRange actualShiftedRange = shiftedRange.Intersect(actualRange);
                if(!actualShiftedRange.IsEmpty)
                    return CreateRoundedRange(actualShiftedRange);
                if(GetStartOfWeek(shiftedRange.Start) < actualEnd)
                    return View.CreateTodayRange(actualEnd.Date);
                shift -= DateTimeHelper.WeekSpan;
            }
            DateTimeRange selectedRange = View.Scheduler.SelectedInterval;
            if(GetActualEnd(selectedRange.End) >= actualEnd)
                return selectedRange;
            return GetStartOfWeek(selectedRange.Start) < actualEnd
                ? selectedRange
                : View.CreateTodayRange(actualEnd.Date);
        }
        /// <summary>
        /// The end is shifted, then stepped back to its last tick, while the start is shifted as
        /// is.
        /// </summary>
        DateTimeRange CreateShiftedRange(DateTimeRange range, TimeSpan shift) {
            return new DateTimeRange(range.Start + shift, GetActualEnd(range.End + shift));
        }
    }

    public class TimelineLimitIntervalCalculator : LimitIntervalCalculatorBase<TimelineView> {
        /// <summary>
        /// The scale interval picked by CoerceStartCore. It is returned as today's range and used
        /// as the target of the shift.
        /// </summary>
        DateTimeRange timeRange;
        public TimelineLimitIntervalCalculator(TimelineView view) : base(view) { }
        /// <summary>
        /// Fallback uses the main scale: the interval at the limit start when the scale reports it
        /// as full, otherwise the next one.
        /// </summary>
        public override DateTimeRange CoerceSelectedInterval(DateTimeRange interval) {
            ITimeScale scale = View.ScaleController.MainScaleInfo.Scale;
            DateTime limitedStart = LimitedRange.Start;
            if(interval.IsEmpty || !interval.IsValid || LimitedRangeHasZeroDuration) {
                bool fullInterval;
                DateTimeRange range = scale.GetTimeRange(limitedStart, out fullInterval);
                return fullInterval ? range : View.ScaleController.GetNextTimeRange(limitedStart);
            }
            DateTime actualLimitedEnd = GetActualEnd(LimitedRange.End);
            DateTimeRange actualRange = new DateTimeRange(limitedStart, actualLimitedEnd).Intersect(new DateTimeRange(interval.Start, GetActualEnd(interval.End)));
            return actualRange.IsEmpty ? View.GetValidTodayRange(actualLimitedEnd) : CreateRoundedRange(actualRange);
        }
        public override DateTimeRange CreateTodaySelectedRange() {
            return timeRange;
        }
        public override DateTimeRange CreateShiftedSelectedRange(DateTime start) {
            SchedulerControl scheduler = View.Scheduler;
            // The shift is measured from the stored timeRange, so CoerceStart must already have
            // run for the new start; the start parameter is not read.
            var shift = timeRange.Start - scheduler.VisibleIntervals.First().Start;
            if(shift == TimeSpan.Zero)
                return scheduler.SelectedInterval;
            var si = scheduler.SelectedInterval;
            var newStart = si.Start + shift;
            var newEnd = si.End + shift;
            var limEnd = LimitedRange.End;
            var newActualEnd = GetActualEnd(limEnd);
            // A shifted selection that fits is kept. One that starts before the end runs to the
            // limit end. Otherwise the scale range before the limit end is used.
            if(newEnd <= newActualEnd)
                return new DateTimeRange(newStart, newEnd);
            if(newStart < limEnd)
                return new DateTimeRange(newStart, limEnd);
            return View.ScaleController.MainScaleInfo.Scale.GetPrevTimeRange(limEnd);
        }
        /// <summary>
        /// Before the limit, or with a zero-duration limit, the start moves to the limit start or
        /// the next scale interval. Inside the limit, a start the scale reports as matching is
        /// kept; otherwise the previous interval is used, or the next one when no previous interval
        /// exists.
        /// </summary>
        protected override DateTime CoerceStartCore(DateTime start) {
            DateTime limitedStart = LimitedRange.Start;
            var scale = View.ScaleController.MainScaleInfo.Scale;
            if(start < limitedStart || LimitedRangeHasZeroDuration) {
                bool fullInterval;
                timeRange = scale.GetTimeRange(limitedStart, out fullInterval);
                if(fullInterval)
                    return limitedStart;
                timeRange = View.ScaleController.GetNextTimeRange(limitedStart);
                return timeRange.Start;
            }
            DateTime limitedEnd = LimitedRange.End;
            if(start >= limitedEnd) {
                var tr = View.ScaleController.GetPrevTimeRange(start);
                // Steps back one interval at a time until an interval starts before the limit end.
                while(tr.Start >= limitedEnd)
                    tr = View.ScaleController.GetPrevTimeRange(tr.Start);
                timeRange = tr;
                return timeRange.Start;
            }
            bool isEqual;
            timeRange = scale.GetTimeRange(start, out isEqual);
            if(isEqual)
                return start;
            timeRange = View.ScaleController.GetPrevTimeRange(start);
            if(timeRange.IsEmpty)
                timeRange = View.ScaleController.GetNextTimeRange(start);
            return timeRange.Start;
        }
        /// <summary>
        /// A value strictly inside its scale interval is kept unchanged. A value on an interval
        /// start becomes the last tick of the previous interval, so with hour intervals 10:30 stays
        /// and 10:00 becomes 09:59:59.9999999.
        /// </summary>
        protected override DateTime GetActualEnd(DateTime value) {
            bool fullInterval;
            ITimeScale scale = View.ScaleController.MainScaleInfo.Scale;
            DateTimeRange range = scale.GetTimeRange(value, out fullInterval);
            if(value > range.Start)
                return value;
            return scale.GetPrevTimeRange(value).End.AddTicks(-1);
        }
    }
    
    public abstract class WeekLimitIntervalCalculatorBase<T> : LimitIntervalCalculatorBase<T> where T : DayViewBase {
        protected WeekLimitIntervalCalculatorBase(T view) : base(view) { }
        public override DateTimeRange CreateTodaySelectedRange() {
            return View.CreateTodayRange(Start.Date);
        }
        /// <summary>
        /// A start past the limit end moves to one day before that end and keeps its time of day,
        /// so 00:00 of day 10 gives 00:00 of day 9.
        /// </summary>
        protected override DateTime CoerceStartCore(DateTime start) {
            DateTime limitedStart = LimitedRange.Start;
            if(start < limitedStart || LimitedRangeHasZeroDuration)
                return limitedStart;
            DateTime limitedEnd = LimitedRange.End;
            return start <= limitedEnd ? start : limitedEnd.AddDays(-1);
        }
        public override DateTimeRange CreateShiftedSelectedRange(DateTime start) {
            SchedulerControl scheduler = View.Scheduler;
            // Measured from the old week start, as a work week may show its first work day first.
            TimeSpan shift = GetStartOfWeek(start) - GetActualOldVisibleStart(scheduler.VisibleIntervals.First().Start);
            if(shift == TimeSpan.Zero)
                return scheduler.SelectedInterval;
            DateTimeRange interval = scheduler.SelectedInterval;
            // The shifted selection goes back through CoerceSelectedInterval, so it is clipped and
            // rounded like any other interval.
            return CoerceSelectedInterval(new DateTimeRange(interval.Start + shift, interval.End + shift));
        }
        public override DateTimeRange CoerceSelectedInterval(DateTimeRange interval) {
            DateTime limitedStart = LimitedRange.Start;
            if(interval.IsEmpty || !interval.IsValid || LimitedRangeHasZeroDuration)
                return View.CreateTodayRange(limitedStart.Date);
            DateTime actualLimitedEnd = GetActualEnd(LimitedRange.End);
            DateTime actualEnd = GetActualEnd(interval.End);
            DateTimeRange range = new DateTimeRange(limitedStart, actualLimitedEnd).Intersect(new DateTimeRange(interval.Start, actualEnd));
            if(!range.IsEmpty)
                return CreateRoundedRange(range);
            // Today's range falls on the limit start if the interval ended before the limit,
            // otherwise on the limit's last day.
            return View.CreateTodayRange(actualEnd < limitedStart ? limitedStart.Date : actualLimitedEnd.Date);
        }
        protected abstract DateTime GetActualOldVisibleStart(DateTime oldVisibleStart);
    }
    
    public class WeekLimitIntervalCalculator : WeekLimitIntervalCalculatorBase<WeekView> {
        public WeekLimitIntervalCalculator(WeekView view) : base(view) { }
        protected override DateTime GetActualOldVisibleStart(DateTime oldVisibleStart) {
            return oldVisibleStart;
        }
    }
    
    public class WorkWeekLimitIntervalCalculator : WeekLimitIntervalCalculatorBase<WorkWeekView> {
        public WorkWeekLimitIntervalCalculator(WorkWeekView view) : base(view) { }
        /// <summary>
        /// Rounds the old visible start to its week start before the shift is measured.
        /// </summary>
        protected override DateTime GetActualOldVisibleStart(DateTime oldVisibleStart) {
            return GetStartOfWeek(oldVisibleStart);
        }
        /// <summary>
        /// For a non-working day, the search checks i days forward, then i days back, for growing
        /// i, and stays inside the week. With Monday to Friday work days and a Monday week start,
        /// Saturday gives Friday. The day is returned unchanged if no work day is found.
        /// </summary>
        protected override DateTime CoerceStartCore(DateTime start) {
            DateTime result = base.CoerceStartCore(start);
            if(IsWorkDay(result))
                return result;
            DateTime actualWeekStart = GetStartOfWeek(result);
            DateTime actualWeekEnd = actualWeekStart.AddDays(7);
            for(int i = 0; i < 7; i++) {
                DateTime day = result.AddDays(i);
                if(day < actualWeekEnd && IsWorkDay(day))
                    return day;
                day = result.AddDays(-i);
                if(day >= actualWeekStart && IsWorkDay(day))
                    return day;
            }
            return result;
        }
        /// <summary>
        /// A day counts as a work day only when its week-day flag is set in WorkDays.
        /// </summary>
        bool IsWorkDay(DateTime date) {
            WeekDays weekDay = DateTimeHelper.ToWeekDays(date.DayOfWeek);
            return (View.Scheduler.WorkDays & weekDay) == weekDay;
        }
    }
    
    public static class WeekRoundedRangeCalculator {
        /// <summary>
        /// Start is moved back one week if clamping near MaxValue left it at or after the end.
        /// </summary>
        public static DateTimeRange CreateRange(DateTimeRange range, DayOfWeek firstDayOfWeek) {
            var roundedStart = CreateStart(range.Start, firstDayOfWeek);
            var roundedEnd = CreateEnd(roundedStart, range.End);
            if(roundedStart >= roundedEnd)
                roundedStart -= DateTimeHelper.WeekSpan;
            return new DateTimeRange(roundedStart, roundedEnd);
        }
        /// <summary>
        /// Steps back a week when fewer than a week of ticks remain before MaxValue, leaving room
        /// for the end.
        /// </summary>
        static DateTime CreateStart(DateTime start, DayOfWeek firstDayOfWeek) {
            var roundedStart = DateTimeHelper.GetStartOfWeekUI(start, firstDayOfWeek);
            if(DateTime.MaxValue - roundedStart < DateTimeHelper.WeekSpan)
                roundedStart -= DateTimeHelper.WeekSpan;
            return roundedStart;
        }
        /// <summary>
        /// The day count is rounded up to whole weeks. Example: start Monday 00:00 and end
        /// Wednesday 10:00 gives Thursday 00:00, which is three days, rounded up to seven days, so
        /// the end is next Monday 00:00. If adding the span would pass MaxValue, it is one week
        /// shorter.
        /// </summary>
        static DateTime CreateEnd(DateTime roundedStart, DateTime end) {
            var roundedEnd = CreateDayRoundedEnd(end);
            var diff = (roundedEnd - roundedStart).Days;
            var weekDays = DateTimeHelper.WeekSpan.Days;
            if(diff % weekDays != 0)
                diff = weekDays * (diff / weekDays + 1);
            var daysSpan = TimeSpan.FromDays(diff);
            var myMax = DateTime.MaxValue - roundedStart;
            if(myMax - daysSpan < TimeSpan.Zero)
                daysSpan -= DateTimeHelper.WeekSpan;
            return roundedStart + daysSpan;
        }
        /// <summary>
        /// Midnight is kept, and any later time rounds up to the next midnight. MaxValue is
        /// returned as is because adding a day would overflow.
        /// </summary>
        static DateTime CreateDayRoundedEnd(DateTime end) {
            if(end == DateTime.MaxValue)
                return end;
            var date = end.Date;
            return date == end ? date : date.AddDays(1);
        }
    }
}
