/*
 * Checks WeekRoundedRangeCalculator.CreateRange, which widens a date range out to whole weeks
 * beginning on the given first day.
 */
using System;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Internal;
using Xunit;

namespace DevExpress.Xpf.Scheduling.Tests {
	public class WeekRoundedRangeCalculatorTests {
		static DateTimeRange R(DateTime start, DateTime end) {
			return new DateTimeRange(start, end);
		}
		[Fact]
		public void RangeRoundsOutToWholeWeeksFromTheFirstDay() {
			var wednesday = new DateTime(2025, 1, 1);
			var sunday = new DateTime(2024, 12, 29);
			var range = R(wednesday.AddHours(10), wednesday.AddDays(9).AddHours(10));
			// Wednesday Jan 1 10:00 to Friday Jan 10 10:00 widens to Sunday Dec 29 through Sunday
			// Jan 12, and an exact week is left unchanged.
			Assert.Equal(R(sunday, sunday.AddDays(14)), WeekRoundedRangeCalculator.CreateRange(range, DayOfWeek.Sunday));
			Assert.Equal(R(sunday, sunday.AddDays(7)), WeekRoundedRangeCalculator.CreateRange(R(sunday, sunday.AddDays(7)), DayOfWeek.Sunday));
			var nextSunday = sunday.AddDays(7);
			// An empty range on a Sunday becomes the week that ends at that Sunday.
			Assert.Equal(R(sunday, nextSunday), WeekRoundedRangeCalculator.CreateRange(R(nextSunday, nextSunday), DayOfWeek.Sunday));
		}
		[Fact]
		public void FullCalendarRangeStaysInsideDateTime() {
			// The full DateTime range keeps MinValue as its start, and its end is pulled in to
			// four days before the last date instead of overflowing.
			var rounded = WeekRoundedRangeCalculator.CreateRange(R(DateTime.MinValue, DateTime.MaxValue), DayOfWeek.Sunday);
			Assert.Equal(R(DateTime.MinValue, DateTime.MaxValue.Date.AddDays(-4)), rounded);
		}
	}
}
