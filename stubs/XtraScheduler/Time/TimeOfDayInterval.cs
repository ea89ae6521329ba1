// Stand-in for the scheduling core's TimeOfDayInterval: a span of the day given by two times of day.
using System;

namespace DevExpress.XtraScheduler {
	public class TimeOfDayInterval {
		public TimeOfDayInterval(TimeSpan start, TimeSpan end) {
			Start = start;
			End = end < start ? start : end;
		}
		public TimeSpan Start { get; private set; }
		public TimeSpan End { get; private set; }
		public TimeInterval ToTimeInterval() {
			return new TimeInterval(DateTime.MinValue + Start, DateTime.MinValue + End);
		}
	}
}
