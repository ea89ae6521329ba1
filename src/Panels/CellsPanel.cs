/*
 * Lays out its children as equal cells along one axis, horizontal by default. Measure gives each
 * child an equal share of the available length and asks for the largest child size times the count
 * along that axis. Arrange divides the final length equally and records the cell length. Changing
 * the orientation makes the panel measure again.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Scheduling.Panels {
	public class CellsPanel : Panel {
		public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(CellsPanel),
			new FrameworkPropertyMetadata(Orientation.Horizontal, FrameworkPropertyMetadataOptions.AffectsMeasure));
		public Orientation Orientation { get { return (Orientation)GetValue(OrientationProperty); } set { SetValue(OrientationProperty, value); } }
		bool IsHorizontal { get { return Orientation == Orientation.Horizontal; } }
		internal double CellLength { get; private set; }
		// Cells share the length equally, as AppointmentsPanel assumes when it places appointments by cell index.
		protected override Size MeasureOverride(Size availableSize) {
			int count = InternalChildren.Count;
			if(count == 0)
				return new Size();
			// With 3 children and a width of 300, each child is measured 100 wide at the full
			// height; an infinite length stays infinite after the division.
			Size cellSize = IsHorizontal ? new Size(availableSize.Width / count, availableSize.Height) : new Size(availableSize.Width, availableSize.Height / count);
			double maxWidth = 0, maxHeight = 0;
			foreach(UIElement child in InternalChildren) {
				child.Measure(cellSize);
				maxWidth = Math.Max(maxWidth, child.DesiredSize.Width);
				maxHeight = Math.Max(maxHeight, child.DesiredSize.Height);
			}
			// Every cell is asked to be as large as the largest child, so 3 cells whose widest
			// child is 80 ask for 240.
			return IsHorizontal ? new Size(maxWidth * count, maxHeight) : new Size(maxWidth, maxHeight * count);
		}
		protected override Size ArrangeOverride(Size finalSize) {
			int count = InternalChildren.Count;
			double cellLength = count == 0 ? 0 : (IsHorizontal ? finalSize.Width : finalSize.Height) / count;
			for(int i = 0; i < count; i++)
				InternalChildren[i].Arrange(IsHorizontal ? new Rect(i * cellLength, 0, cellLength, finalSize.Height) : new Rect(0, i * cellLength, finalSize.Width, cellLength));
			// Set only during arrange, so it holds the length from the latest arrange pass and is
			// 0 when there are no children.
			CellLength = cellLength;
			return finalSize;
		}
	}
}
