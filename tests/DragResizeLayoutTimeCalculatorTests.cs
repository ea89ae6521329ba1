/*
 * Checks that a point maps linearly onto the cell's time span, vertically by Y over height and
 * horizontally by X over width (75 of 300 is 15 minutes, 150 of 300 is 30 minutes), and gives null
 * when the time would pass either end of the calendar.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Scheduling.Internal;
using Xunit;

namespace DevExpress.Xpf.Scheduling.Tests {
	public class DragResizeLayoutTimeCalculatorTests {
		[Fact]
		public void PositionMapsLinearlyIntoTheCellAndNullOutsideTheCalendar() {
			var nine = new DateTime(2025, 1, 1, 9, 0, 0);
			var hour = TimeSpan.FromHours(1);
			Assert.Equal(nine.AddMinutes(15), DragResizeLayoutTimeCalculator.TryVerticalCreate(nine, hour, new Point(200, 75), new Size(400, 300)));
			Assert.Equal(nine.AddMinutes(30), DragResizeLayoutTimeCalculator.TryHorizontalCreate(nine, hour, new Point(150, 290), new Size(300, 400)));
			var lastHalfHour = DateTime.MaxValue.Date.AddHours(23.5);
			Assert.Null(DragResizeLayoutTimeCalculator.TryVerticalCreate(lastHalfHour, hour, new Point(0, 300), new Size(10, 300)));
			Assert.Null(DragResizeLayoutTimeCalculator.TryHorizontalCreate(DateTime.MinValue, hour, new Point(-10, 0), new Size(300, 10)));
		}
	}
}
