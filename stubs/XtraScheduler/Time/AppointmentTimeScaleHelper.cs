// Stand-in for the scheduling core's fixed-step time scale and the helper that snaps intervals to it.
using System;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.XtraScheduler {
	public class TimeScaleFixedInterval {
		public TimeScaleFixedInterval(TimeSpan value) {
			Value = value;
		}
		internal TimeSpan Value { get; private set; }
	}
}
namespace DevExpress.XtraScheduler.Drawing {
	public static class AppointmentTimeScaleHelper {
		public static TimeInterval SnapToScale(TimeInterval interval, TimeScaleFixedInterval scale) {
			DateTime start = interval.Start.Floor(scale.Value);
			DateTime end = interval.End.Floor(scale.Value);
			if(end < interval.End || end == start)
				end = DateTimeHelper.AddTimeSpanWithoutOverfull(end, scale.Value);
			return new TimeInterval(start, end);
		}
	}
}
