/*
 * Shared hot-zone logic for edge auto-scrolling. A subclass maps the pointer into a 0 to 25 range
 * for its edge. The base turns that value into a step of at most 25 in size, or 0 when the value
 * falls outside the zone.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Scheduling.Panels;
using DevExpress.Xpf.Scheduling.Visual;

namespace DevExpress.Xpf.Scheduling.Input {
	public abstract class OfficeScrollOffsetCalculatorBase : IOfficeScrollOffsetCalculator {
		const double MaxAbsScrollOffset = 25;
		const double defaultHotZoneSize = 25;
		double HotZoneSize { get { return defaultHotZoneSize; } }
		public double CreateOffset(ScrollPanelPresenter presenter, Point position) {
			double relativePosition = GetRelativePosition(presenter, position, HotZoneSize);
			return (relativePosition >= 0 && relativePosition <= HotZoneSize) ? CreateOffsetCore(relativePosition) : 0;
		}
		public abstract bool CanCreateOffset(SchedulerScrollViewer viewer);
		protected abstract double GetRelativePosition(ScrollPanelPresenter presenter, Point position, double hotZoneSize);
		protected abstract double CreateOffsetCore(double relativePosition);
		/// <summary>
		/// Nearer the edge gives a larger backward step: position 0 gives -25, 20 gives -5 and 25
		/// gives 0.
		/// </summary>
		protected double GetBeginOffset(double position) {
			return Math.Max(position - HotZoneSize, -MaxAbsScrollOffset);
		}
		/// <summary>
		/// Position 5 gives a step of 5, and the edge itself gives 25.
		/// </summary>
		protected double GetEndOffset(double position) {
			return Math.Min(position, MaxAbsScrollOffset);
		}
	}
}
