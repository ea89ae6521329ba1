/*
 * Gives the right-edge auto-scroll step. X is shifted so the zone at the presenter's right side
 * maps to 0 to 25, and the step is allowed only while there is content further right.
 */
using System.Windows;
using DevExpress.Xpf.Scheduling.Panels;
using DevExpress.Xpf.Scheduling.Visual;

namespace DevExpress.Xpf.Scheduling.Input {
	public class OfficeScrollRightOffsetCalculator : OfficeScrollOffsetCalculatorBase {
		protected override double GetRelativePosition(ScrollPanelPresenter presenter, Point position, double hotZoneSize) {
			// Example: width 600, zone 25. X = 590 gives 15, a step of 15, and X = 600 gives 25.
			return position.X - presenter.ActualWidth + hotZoneSize; 
		}
		protected override double CreateOffsetCore(double relativePosition) {
			return GetEndOffset(relativePosition);
		}
		public override bool CanCreateOffset(SchedulerScrollViewer viewer) {
			return viewer.HorizontalOffset < viewer.ScrollableWidth;
		}
	}
}
