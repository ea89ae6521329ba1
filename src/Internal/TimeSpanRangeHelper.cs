/*
 * Extension methods that convert between TimeSpanRange and TimeOfDayInterval, passing Start and
 * End across unchanged.
 */
using DevExpress.Mvvm;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Internal {
	internal static class TimeSpanRangeHelper {
		public static TimeOfDayInterval ToTimeOfDayInterval(this TimeSpanRange x) {
			return new TimeOfDayInterval(x.Start, x.End);
		}
		public static TimeSpanRange ToTimeSpanRange(this TimeOfDayInterval x) {
			return new TimeSpanRange(x.Start, x.End);
		}
	}
}
