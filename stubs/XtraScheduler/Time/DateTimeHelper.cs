// Stand-in for the scheduling core's date and time helpers.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace DevExpress.XtraScheduler.Native {
	public static class DateTimeHelper {
		public static readonly TimeSpan DaySpan = TimeSpan.FromDays(1);
		public static readonly TimeSpan WeekSpan = TimeSpan.FromDays(7);
		public static DayOfWeek FirstDayOfWeek { get { return CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek; } }
		public static WeekDays ToWeekDays(this DayOfWeek dayOfWeek) {
			return (WeekDays)(1 << (int)dayOfWeek);
		}
		public static DayOfWeek[] ToDayOfWeeks(WeekDays weekDays) {
			List<DayOfWeek> result = new List<DayOfWeek>();
			for(DayOfWeek day = DayOfWeek.Sunday; day <= DayOfWeek.Saturday; day++)
				if((weekDays & ToWeekDays(day)) != 0)
					result.Add(day);
			return result.ToArray();
		}
		public static DateTime GetStartOfWeekUI(DateTime date, DayOfWeek firstDayOfWeek) {
			return GetStartOfWeekUI(date, firstDayOfWeek, true);
		}
		public static DateTime GetStartOfWeekUI(DateTime date, DayOfWeek firstDayOfWeek, bool roundToDate) {
			// The first week of the calendar has no earlier start, so it begins at DateTime.MinValue.
			if(roundToDate)
				date = date.Date;
			int offset = ((int)date.DayOfWeek - (int)firstDayOfWeek + 7) % 7;
			return SubTimeSpanWithoutOverfull(date, TimeSpan.FromDays(offset));
		}
		public static DateTime AddTimeSpanWithoutOverfull(DateTime date, TimeSpan span) {
			if(span < TimeSpan.Zero)
				return SubTimeSpanWithoutOverfull(date, span.Negate());
			return DateTime.MaxValue - date < span ? DateTime.MaxValue : date + span;
		}
		public static DateTime SubTimeSpanWithoutOverfull(DateTime date, TimeSpan span) {
			if(span < TimeSpan.Zero)
				return AddTimeSpanWithoutOverfull(date, span.Negate());
			return date - DateTime.MinValue < span ? DateTime.MinValue : date - span;
		}
		public static bool IsHourEndBoundary(TimeInterval interval) {
			return interval.End.Ticks % TimeSpan.TicksPerHour == 0;
		}
		public static DateTime Max(DateTime value1, DateTime value2) {
			return value1 > value2 ? value1 : value2;
		}
		public static DateTime Min(DateTime value1, DateTime value2) {
			return value1 < value2 ? value1 : value2;
		}
		public static TimeSpan Min(TimeSpan value1, TimeSpan value2) {
			return value1 < value2 ? value1 : value2;
		}
		public static DateTime Floor(this DateTime date, TimeSpan step) {
			return Floor(date, step, DateTime.MinValue);
		}
		public static DateTime Floor(this DateTime date, TimeSpan step, DateTime gridStart) {
			if(step <= TimeSpan.Zero)
				return date;
			long remainder = (date.Ticks - gridStart.Ticks) % step.Ticks;
			if(remainder < 0)
				remainder += step.Ticks;
			return new DateTime(date.Ticks - remainder);
		}
		public static DateTime Ceil(this DateTime date, TimeSpan step) {
			return Ceil(date, step, TimeSpan.Zero);
		}
		public static DateTime Ceil(this DateTime date, TimeSpan step, TimeSpan gridTimeOfDay) {
			// The grid runs through gridTimeOfDay of the date's own day.
			DateTime floor = Floor(date, step, date.Date + gridTimeOfDay);
			if(floor == date)
				return date;
			return AddTimeSpanWithoutOverfull(floor, step);
		}
	}
}
