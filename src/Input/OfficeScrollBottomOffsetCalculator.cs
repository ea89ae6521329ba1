/*
 * Gives the bottom-edge auto-scroll step. Y is shifted so the hot zone at the presenter's bottom
 * maps to 0 to 25, and the step is allowed only while the viewer can still scroll down.
 */
using System.Windows;
using DevExpress.Xpf.Scheduling.Panels;
using DevExpress.Xpf.Scheduling.Visual;

namespace DevExpress.Xpf.Scheduling.Input {
	public class OfficeScrollBottomOffsetCalculator : OfficeScrollOffsetCalculatorBase  {
		protected override double GetRelativePosition(ScrollPanelPresenter presenter, Point position, double hotZoneSize) {
			// Example: height 400, zone 25. Y = 390 gives 15, a step of 15. Y = 370 gives -5,
			// which is outside the zone, so the step is 0.
			return position.Y - presenter.ActualHeight + hotZoneSize; 
		}
		protected override double CreateOffsetCore(double relativePosition) {
			return GetEndOffset(relativePosition);
		}
		public override bool CanCreateOffset(SchedulerScrollViewer viewer) {
			return viewer.VerticalOffset < viewer.ScrollableHeight;
		}
	}
}
