/*
 * Checks ToDateTimeCollection, which turns each interval into the starts of the days it covers,
 * keeping the interval's time of day.
 */
using System;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;
using Xunit;

namespace DevExpress.Xpf.Scheduling.Tests {
	public class TimeIntervalCollectionHelperTests {
		[Fact]
		public void EachIntervalGivesItsDayStartsUpToMaxValue() {
			var day = new DateTime(2025, 1, 1);
			var intervals = new TimeIntervalCollection {
				new TimeInterval(day.AddHours(8), day.AddDays(2).AddHours(8)),
				new TimeInterval(day.AddDays(4).AddHours(10), day.AddDays(4).AddHours(10))
			};
			// The two-day interval yields Jan 1 and Jan 2 at 8:00 with its end excluded, while the
			// zero-length interval still yields its own start.
			Assert.Equal(new[] { day.AddHours(8), day.AddDays(1).AddHours(8), day.AddDays(4).AddHours(10) }, intervals.ToDateTimeCollection());
			var last = DateTime.MaxValue.Date.AddDays(-1).AddHours(8);
			// With the end at DateTime.MaxValue, the result stops at the final date at 8:00
			// without stepping past the largest DateTime.
			var edge = new TimeIntervalCollection { new TimeInterval(last, DateTime.MaxValue) };
			Assert.Equal(new[] { last, last.AddDays(1) }, edge.ToDateTimeCollection());
		}
	}
}
