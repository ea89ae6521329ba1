/*
 * Checks that an 8:00 to 17:30 TimeSpanRange keeps both bounds when it is converted to a
 * time-of-day interval, and that converting back gives an equal range.
 */
using System;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Internal;
using Xunit;

namespace DevExpress.Xpf.Scheduling.Tests {
	public class TimeSpanRangeHelperTests {
		[Fact]
		public void ConversionsKeepStartAndEnd() {
			var range = new TimeSpanRange(TimeSpan.FromHours(8), TimeSpan.FromHours(17.5));
			var interval = range.ToTimeOfDayInterval();
			Assert.Equal(TimeSpan.FromHours(8), interval.Start);
			Assert.Equal(TimeSpan.FromHours(17.5), interval.End);
			Assert.Equal(range, interval.ToTimeSpanRange());
		}
	}
}
