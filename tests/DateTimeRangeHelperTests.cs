/*
 * Checks that IntersectWithoutBounds treats ranges meeting at one point as disjoint, giving an
 * empty range, and that IsAllDayInterval needs midnight at both ends: 0 to 48 hours passes, 0 to
 * 33 and 8 to 24 fail.
 */
using System;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Internal;
using Xunit;

namespace DevExpress.Xpf.Scheduling.Tests {
	public class DateTimeRangeHelperTests {
		static DateTimeRange R(int startHour, int endHour) {
			var day = new DateTime(2025, 1, 1);
			return new DateTimeRange(day.AddHours(startHour), day.AddHours(endHour));
		}
		[Fact]
		public void IntersectWithoutBoundsIgnoresRangesThatOnlyTouch() {
			Assert.Equal(R(10, 11), R(9, 11).IntersectWithoutBounds(R(10, 12)));
			Assert.True(R(9, 10).IntersectWithoutBounds(R(10, 11)).IsEmpty);
		}
		[Fact]
		public void AllDayIntervalNeedsMidnightAtBothEnds() {
			Assert.True(R(0, 48).IsAllDayInterval());
			Assert.False(R(0, 33).IsAllDayInterval());
			Assert.False(R(8, 24).IsAllDayInterval());
		}
	}
}
