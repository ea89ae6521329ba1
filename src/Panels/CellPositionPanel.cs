using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Scheduling.Panels {
	// Centres its children on the line Position cells down, the cells sharing the height equally as in CellsPanel.
	public class CellPositionPanel : Panel {
		public static readonly DependencyProperty PositionProperty = DependencyProperty.Register("Position", typeof(double), typeof(CellPositionPanel),
			new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsArrange));
		public static readonly DependencyProperty CellsCountProperty = DependencyProperty.Register("CellsCount", typeof(double), typeof(CellPositionPanel),
			new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsArrange));
		public double Position { get { return (double)GetValue(PositionProperty); } set { SetValue(PositionProperty, value); } }
		public double CellsCount { get { return (double)GetValue(CellsCountProperty); } set { SetValue(CellsCountProperty, value); } }
		protected override Size MeasureOverride(Size availableSize) {
			foreach(UIElement child in InternalChildren)
				child.Measure(new Size(availableSize.Width, double.PositiveInfinity));
			return new Size();
		}
		protected override Size ArrangeOverride(Size finalSize) {
			// The visual data gives 0 for a time outside the visible range, so nothing is shown there.
			bool shown = Position > 0 && Position <= CellsCount;
			double y = shown ? Position * finalSize.Height / CellsCount : 0;
			foreach(UIElement child in InternalChildren)
				child.Arrange(shown ? new Rect(0, y - child.DesiredSize.Height / 2, finalSize.Width, child.DesiredSize.Height) : new Rect());
			return finalSize;
		}
	}
}
