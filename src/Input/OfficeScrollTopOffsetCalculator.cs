/*
 * Gives the top-edge hot zone. Y itself is the zone position, mapped to a negative step, and the
 * step is allowed only while VerticalOffset is above zero.
 */
using System.Windows;
using DevExpress.Xpf.Scheduling.Panels;
using DevExpress.Xpf.Scheduling.Visual;

namespace DevExpress.Xpf.Scheduling.Input {
	public class OfficeScrollTopOffsetCalculator : OfficeScrollOffsetCalculatorBase {
		protected override double GetRelativePosition(ScrollPanelPresenter presenter, Point position, double hotZoneSize) {
			return position.Y;
		}
		protected override double CreateOffsetCore(double relativePosition) {
			// Y = 0 gives -25, and Y = 10 gives -15.
			return GetBeginOffset(relativePosition);
		}
		public override bool CanCreateOffset(SchedulerScrollViewer viewer) {
			return viewer.VerticalOffset > 0;
		}
	}
}
