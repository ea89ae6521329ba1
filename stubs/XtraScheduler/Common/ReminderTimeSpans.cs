// Stand-in for the scheduling core's standard reminder and snooze time spans.
using System;
using System.Linq;

namespace DevExpress.XtraScheduler.Native {
	public static class ReminderTimeSpans {
		public static readonly TimeSpan[] ReminderTimeSpanValues = {
			TimeSpan.Zero, TimeSpan.FromMinutes(5), TimeSpan.FromMinutes(10), TimeSpan.FromMinutes(15), TimeSpan.FromMinutes(30),
			TimeSpan.FromHours(1), TimeSpan.FromHours(2), TimeSpan.FromHours(4), TimeSpan.FromHours(8), TimeSpan.FromHours(12),
			TimeSpan.FromDays(1), TimeSpan.FromDays(2), TimeSpan.FromDays(3), TimeSpan.FromDays(7), TimeSpan.FromDays(14)
		};
		public static readonly TimeSpan[] ReminderTimeSpanWithoutZeroValues = ReminderTimeSpanValues.Where(x => x != TimeSpan.Zero).ToArray();
		public static readonly TimeSpan[] BeforeStartTimeSpanValues = {
			TimeSpan.FromMinutes(-15), TimeSpan.FromMinutes(-10), TimeSpan.FromMinutes(-5), TimeSpan.Zero
		};
	}
}
