/*
 * Helpers built on ITimeScale.GetTimeRange, which gives the range holding a date and whether that
 * range is visible. Floor and Ceil snap a date to range bounds and GetDuration measures today's
 * range. The next and previous searches walk range by range, skipping hidden ranges and those the
 * predicate rejects, and give Empty after MaxSearchSteps steps or at the ends of DateTime.
 */
using System;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling.Internal {
	internal static class TimeScaleExtensions {
		const int MaxSearchSteps = 100000;
		public static DateTime Floor(this ITimeScale scale, DateTime date) {
			bool visible;
			return scale.GetTimeRange(date, out visible).Start;
		}
		public static DateTime Ceil(this ITimeScale scale, DateTime date) {
			bool visible;
			DateTimeRange range = scale.GetTimeRange(date, out visible);
			// A date already on a range start stays put; any other date moves to the end of its
			// range.
			return range.Start == date ? date : range.End;
		}
		public static TimeSpan GetDuration(this ITimeScale scale) {
			bool visible;
			return scale.GetTimeRange(DateTime.Today, out visible).GetDuration();
		}
		public static DateTimeRange GetNextTimeRange(this ITimeScale scale, DateTime date) {
			return GetNextTimeRange(scale, date, null);
		}
		public static DateTimeRange GetNextTimeRange(this ITimeScale scale, DateTime date, Func<DateTimeRange, bool> predicate) {
			bool visible;
			DateTimeRange range = scale.GetTimeRange(date, out visible);
			// A range that does not move forward, or that ends at MaxValue, has no later range to
			// reach.
			for(int i = 0; i < MaxSearchSteps && range.End > range.Start && range.End != DateTime.MaxValue; i++) {
				range = scale.GetTimeRange(range.End, out visible);
				if(visible && (predicate == null || predicate(range)))
					return range;
			}
			return DateTimeRange.Empty;
		}
		public static DateTimeRange GetPrevTimeRange(this ITimeScale scale, DateTime date) {
			return GetPrevTimeRange(scale, date, null);
		}
		public static DateTimeRange GetPrevTimeRange(this ITimeScale scale, DateTime date, Func<DateTimeRange, bool> predicate) {
			bool visible;
			DateTimeRange range = scale.GetTimeRange(date, out visible);
			// Stepping one tick before Start enters the previous range; at MinValue that step
			// would throw, so the loop stops there.
			for(int i = 0; i < MaxSearchSteps && range.Start != DateTime.MinValue; i++) {
				range = scale.GetTimeRange(range.Start.AddTicks(-1), out visible);
				if(visible && (predicate == null || predicate(range)))
					return range;
			}
			return DateTimeRange.Empty;
		}
	}
}
