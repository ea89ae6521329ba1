/*
 * Gives the left-edge hot zone. X itself is the zone position, mapped to a negative step, and the
 * step is allowed only while HorizontalOffset is above zero.
 */
using System.Windows;
using DevExpress.Xpf.Scheduling.Panels;
using DevExpress.Xpf.Scheduling.Visual;

namespace DevExpress.Xpf.Scheduling.Input {
	public class OfficeScrollLeftOffsetCalculator : OfficeScrollOffsetCalculatorBase {
		protected override double GetRelativePosition(ScrollPanelPresenter presenter, Point position, double hotZoneSize) {
			return position.X;
		}
		protected override double CreateOffsetCore(double relativePosition) {
			// X = 5 gives -20.
			return GetBeginOffset(relativePosition);
		}
		public override bool CanCreateOffset(SchedulerScrollViewer viewer) {
			return viewer.HorizontalOffset > 0;
		}
	}
}
