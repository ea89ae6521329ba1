/*
 * Maps a pointer position inside a cell to a time by linear interpolation over the cell's
 * interval, vertically or horizontally. It returns null when the result falls outside the DateTime
 * range.
 */
using System;
using System.Windows;

namespace DevExpress.Xpf.Scheduling.Internal {
	internal static class DragResizeLayoutTimeCalculator {
		public static DateTime? TryVerticalCreate(DateTime start, TimeSpan duration, Point relative, Size renderSize) {
			return TryCreate(start.Ticks, duration.Ticks, relative.Y, renderSize.Height);
		}
		public static DateTime? TryHorizontalCreate(DateTime start, TimeSpan duration, Point relative, Size renderSize) {
			return TryCreate(start.Ticks, duration.Ticks, relative.X, renderSize.Width);
		}
		public static DateTime? TryCreate(Int64 start, Int64 duration, Double relativePosition, Double size) {
			var ticks = CreateTicks(start, duration, relativePosition, size);
			return DateTime.MinValue.Ticks <= ticks && ticks <= DateTime.MaxValue.Ticks ? new DateTime(ticks) : (DateTime?)null;
		}
		static Int64 CreateTicks(Int64 start, Int64 duration, Double relativePosition, Double size) {
			// Example: a 9:00 start, a one-hour duration and position 30 of width 120 give 9:15.
			// The product is computed in double and then truncated.
			return start + (Int64)(duration * relativePosition / size);
		}
	}
}
