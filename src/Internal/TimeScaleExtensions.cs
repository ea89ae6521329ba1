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
			return range.Start == date ? date : range.End;
		}
		public static DateTimeRange GetNextTimeRange(this ITimeScale scale, DateTime date) {
			bool visible;
			DateTimeRange range = scale.GetTimeRange(date, out visible);
			for(int i = 0; i < MaxSearchSteps; i++) {
				if(range.End == DateTime.MaxValue || range.End <= range.Start)
					break;
				range = scale.GetTimeRange(range.End, out visible);
				if(visible)
					return range;
			}
			return DateTimeRange.Empty;
		}
		public static DateTimeRange GetPrevTimeRange(this ITimeScale scale, DateTime date) {
			bool visible;
			DateTimeRange range = scale.GetTimeRange(date, out visible);
			for(int i = 0; i < MaxSearchSteps; i++) {
				if(range.Start == DateTime.MinValue)
					break;
				range = scale.GetTimeRange(range.Start.AddTicks(-1), out visible);
				if(visible)
					return range;
			}
			return DateTimeRange.Empty;
		}
	}
}
