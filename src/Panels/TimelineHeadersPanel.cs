/*
 * Lays out header elements on a grid of rows and columns given by each child's data context.
 * Measure first counts the rows, then measures each header at its share of the width and spreads
 * its height over the rows it spans. The per-row maxima go into a field that arrange reads back.
 * Children without such a data context, or with no columns, get zero size.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Panels {
	// Places the timeline's date headers by their rows and columns: the columns share the width, each row is as high as its highest header.
	public class TimelineHeadersPanel : Panel {
		/// <summary>
		/// Row heights from the last measure pass; arrange reads them, so it relies on measure
		/// having run for the same children.
		/// </summary>
		double[] rowHeights = new double[0];
		static TimelineDateHeaderViewModel GetViewModel(UIElement child) {
			return (child as FrameworkElement)?.DataContext as TimelineDateHeaderViewModel;
		}
		protected override Size MeasureOverride(Size availableSize) {
			int rowsCount = 0;
			foreach(UIElement child in InternalChildren) {
				TimelineDateHeaderViewModel header = GetViewModel(child);
				if(header != null)
					rowsCount = Math.Max(rowsCount, (int)(header.Row + header.RowSpan));
			}
			rowHeights = new double[rowsCount];
			foreach(UIElement child in InternalChildren) {
				TimelineDateHeaderViewModel header = GetViewModel(child);
				if(header == null || header.ColumnsCount <= 0) {
					child.Measure(new Size());
					continue;
				}
				// A header spanning 2 of 8 columns in 400 pixels is measured 100 wide; an infinite
				// width is passed on unchanged.
				double width = double.IsPositiveInfinity(availableSize.Width) ? availableSize.Width : availableSize.Width * header.ColumnSpan / header.ColumnsCount;
				child.Measure(new Size(width, double.PositiveInfinity));
				for(int row = (int)header.Row; row < header.Row + header.RowSpan; row++)
					rowHeights[row] = Math.Max(rowHeights[row], child.DesiredSize.Height / header.RowSpan);
			}
			// Reports no width of its own, only the sum of the row heights.
			return new Size(0, rowHeights.Sum());
		}
		protected override Size ArrangeOverride(Size finalSize) {
			foreach(UIElement child in InternalChildren) {
				TimelineDateHeaderViewModel header = GetViewModel(child);
				if(header == null || header.ColumnsCount <= 0) {
					child.Arrange(new Rect());
					continue;
				}
				double columnWidth = finalSize.Width / header.ColumnsCount;
				// The top is the sum of the heights of all rows above the header's first row.
				double top = rowHeights.Take((int)header.Row).Sum();
				double height = rowHeights.Skip((int)header.Row).Take((int)header.RowSpan).Sum();
				child.Arrange(new Rect(header.Column * columnWidth, top, header.ColumnSpan * columnWidth, height));
			}
			return finalSize;
		}
	}
}
