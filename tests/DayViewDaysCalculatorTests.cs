/*
 * Checks how DayViewDaysCalculator moves day lists by one day, pages them by their inclusive span,
 * re-anchors them at a new first day and builds continuous runs, holding or dropping days at the
 * calendar edges.
 */
using System;
using System.Linq;
using DevExpress.Xpf.Scheduling.Internal;
using Xunit;

namespace DevExpress.Xpf.Scheduling.Tests {
	public class DayViewDaysCalculatorTests {
		/// <summary>
		/// The last calendar day at midnight, so adding a day to it would pass DateTime.MaxValue.
		/// </summary>
		static readonly DateTime Max = DateTime.MaxValue.Date;
		static readonly DateTime Min = DateTime.MinValue;
		static DateTime D(int day) {
			return new DateTime(2025, 1, 1).AddDays(day);
		}
		static DateTime[] Days(params int[] days) {
			return days.Select(D).ToArray();
		}
		[Fact]
		public void ShiftByOneDayKeepsTheCountAndStopsAtTheCalendarEdges() {
			Assert.Equal(Days(2, 3, 4), DayViewDaysCalculator.TryShiftToNextDay(Days(1, 2, 3)));
			Assert.Equal(Days(0, 1, 2), DayViewDaysCalculator.TryShiftToPrevDay(Days(1, 2, 3)));
			var last = new[] { Max.AddDays(-1), Max };
			Assert.Equal(last, DayViewDaysCalculator.TryShiftToNextDay(last));
			var first = new[] { Min, Min.AddDays(1) };
			Assert.Equal(first, DayViewDaysCalculator.TryShiftToPrevDay(first));
		}
		[Fact]
		public void NextAndPrevDaysMoveByTheInclusiveSpanAndDropDaysPastTheCalendar() {
			// Days 1 to 5 span five days inclusive, so each day moves by five: 1, 3, 5 become 6,
			// 8, 10, or -4, -2, 0 backwards; at the edges days moved past the calendar are
			// dropped, leaving two of three.
			Assert.Equal(Days(6, 8, 10), DayViewDaysCalculator.CreateNextDays(Days(1, 3, 5)));
			Assert.Equal(Days(-4, -2, 0), DayViewDaysCalculator.CreatePrevDays(Days(1, 3, 5)));
			var end = new[] { Max.AddDays(-4), Max.AddDays(-3), Max.AddDays(-2) };
			Assert.Equal(new[] { Max.AddDays(-1), Max }, DayViewDaysCalculator.CreateNextDays(end));
			var start = new[] { Min.AddDays(2), Min.AddDays(3), Min.AddDays(4) };
			Assert.Equal(new[] { Min, Min.AddDays(1) }, DayViewDaysCalculator.CreatePrevDays(start));
		}
		[Fact]
		public void ShiftedDaysReuseTheOverlapAndKeepTheCount() {
			Assert.Equal(Days(3, 4, 5, 6, 7), DayViewDaysCalculator.CreateShiftedDays(Days(1, 2, 3, 4, 5), D(3)));
			Assert.Equal(Days(8, 9, 10, 11, 12), DayViewDaysCalculator.CreateShiftedDays(Days(10, 11, 12, 13, 14), D(8)));
			Assert.Equal(Days(20, 21, 22), DayViewDaysCalculator.CreateShiftedDays(Days(1, 2, 3), D(20)));
			// Gapped days keep those from the new start onward, 2, 4 and 5, and add day 6 to keep
			// the count of four.
			Assert.Equal(Days(2, 4, 5, 6), DayViewDaysCalculator.CreateShiftedDays(Days(1, 2, 4, 5), D(2)));
		}
		[Fact]
		public void ShiftingGappedDaysForwardStartsAtTheNewStart() {
			var shifted = DayViewDaysCalculator.CreateShiftedDays(Days(1, 3, 5), D(2));
			Assert.Equal(D(2), shifted[0]);
			Assert.Equal(3, shifted.Count);
		}
		[Fact]
		public void ShiftingGappedDaysBackKeepsTheCount() {
			var shifted = DayViewDaysCalculator.CreateShiftedDays(Days(1, 3, 5), D(-3));
			Assert.Equal(3, shifted.Count);
			Assert.Equal(D(-3), shifted[0]);
		}
		[Fact]
		public void ContinuousDaysDropTheTimeAndStopAtMaxValue() {
			// A start at 10:00 yields midnight days; from the day before the last one only two of
			// five days fit.
			Assert.Equal(Days(1, 2, 3), DayViewDaysCalculator.CreateContinuousDays(D(1).AddHours(10), 3));
			Assert.Equal(new[] { Max.AddDays(-1), Max }, DayViewDaysCalculator.CreateContinuousDays(Max.AddDays(-1), 5));
		}
	}
}
