/*
 * Extension methods that convert between DateTimeRange and TimeInterval, and add intersection,
 * all-day and duration helpers to DateTimeRange.
 */
using System;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Internal {
	internal static class DateTimeRangeHelper {
		public static TimeInterval ToTimeInterval(this DateTimeRange x) {
			return new TimeInterval(x.Start, x.End);
		}
		public static DateTimeRange ToDateTimeRange(this TimeInterval x) {
			return new DateTimeRange(x.Start, x.End);
		}
		public static bool Contains(this TimeInterval interval, DateTimeRange range) {
			return interval.Contains(range.ToTimeInterval());
		}
		/// <summary>
		/// Intersects by ticks and returns Empty for ranges that only touch or do not overlap. For
		/// example, 9:00–10:00 with 10:00–11:00 gives an end equal to the start, so the result is
		/// Empty.
		/// </summary>
		public static DateTimeRange IntersectWithoutBounds(this DateTimeRange range, DateTimeRange otherRange) {
			long start = Math.Max(range.Start.Ticks, otherRange.Start.Ticks);
			long end = Math.Min(range.End.Ticks, otherRange.End.Ticks);
			if (end <= start)
				return DateTimeRange.Empty;
			return new DateTimeRange(new DateTime(start), new DateTime(end));
		}
		/// <summary>
		/// True when both ends fall exactly at midnight, for example from the 1st at 00:00 to the
		/// 3rd at 00:00. A zero-length range at midnight also counts.
		/// </summary>
		public static bool IsAllDayInterval(this DateTimeRange range) {
			return (range.Start == range.Start.Date) && (range.End == range.End.Date);
		}
		public static TimeSpan GetDuration(this DateTimeRange range) {
			return range.End - range.Start;
		}
	}
}
