using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Panels {
	// Places a cell container's appointments by their cell indexes: Row and RowSpan count cells along the time axis,
	// Column and ColumnSpan count the places beside each other across it.
	public class AppointmentsPanel : Panel {
		public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(AppointmentsPanel),
			new FrameworkPropertyMetadata(Orientation.Vertical, FrameworkPropertyMetadataOptions.AffectsMeasure));
		// Horizontal rows take the height the appointment controls ask for; it stays unknown until one has been measured.
		double rowHeight = double.NaN;
		public AppointmentsPanel() {
			ClipToBounds = true;
		}
		public Orientation Orientation { get { return (Orientation)GetValue(OrientationProperty); } set { SetValue(OrientationProperty, value); } }
		bool IsVertical { get { return Orientation == Orientation.Vertical; } }
		int CellsCount {
			get {
				ICellContainerViewModel container = DataContext as ICellContainerViewModel;
				return container != null && container.Cells != null ? container.Cells.Count : 0;
			}
		}
		static AppointmentViewModel GetViewModel(UIElement child) {
			return (child as FrameworkElement)?.DataContext as AppointmentViewModel;
		}
		protected override Size MeasureOverride(Size availableSize) {
			int cellsCount = CellsCount;
			double rowsCount = 0, measuredRowHeight = 0;
			foreach(UIElement child in InternalChildren) {
				AppointmentViewModel viewModel = GetViewModel(child);
				if(viewModel == null || cellsCount == 0) {
					child.Measure(new Size());
					continue;
				}
				if(IsVertical) {
					child.Measure(new Size(Part(availableSize.Width, viewModel.ColumnSpan, viewModel.ColumnsCount), Part(availableSize.Height, viewModel.RowSpan, cellsCount)));
					continue;
				}
				child.Measure(new Size(Part(availableSize.Width, viewModel.RowSpan, cellsCount), double.PositiveInfinity));
				measuredRowHeight = Math.Max(measuredRowHeight, child.DesiredSize.Height / Math.Max(1, viewModel.ColumnSpan));
				rowsCount = Math.Max(rowsCount, viewModel.Column + viewModel.ColumnSpan);
			}
			if(measuredRowHeight > 0)
				rowHeight = measuredRowHeight;
			if(IsVertical || double.IsNaN(rowHeight))
				return new Size();
			return new Size(0, Math.Min(availableSize.Height, rowsCount * rowHeight));
		}
		static double Part(double length, double part, double whole) {
			return double.IsPositiveInfinity(length) ? length : Math.Max(0, length * part / whole);
		}
		protected override Size ArrangeOverride(Size finalSize) {
			// Until a row height is known every row counts as fitting, so the container lays out all its appointments once.
			double rowsFit = double.IsNaN(rowHeight) ? double.PositiveInfinity : Math.Floor(finalSize.Height / rowHeight);
			// Month and timeline containers lay out only as many appointment rows as fit; this can replace the children.
			IAppointmentsContainer container = DataContext as IAppointmentsContainer;
			if(!IsVertical && container != null)
				container.AppointmentsViewport = rowsFit;
			int cellsCount = CellsCount;
			foreach(UIElement child in InternalChildren) {
				AppointmentViewModel viewModel = GetViewModel(child);
				if(viewModel == null || cellsCount == 0)
					child.Arrange(new Rect());
				else if(IsVertical) {
					double cellHeight = finalSize.Height / cellsCount;
					double columnWidth = finalSize.Width / viewModel.ColumnsCount;
					child.Arrange(new Rect(viewModel.Column * columnWidth, viewModel.Row * cellHeight,
						Math.Max(0, viewModel.ColumnSpan * columnWidth), Math.Max(0, viewModel.RowSpan * cellHeight)));
				} else if(viewModel.Column >= rowsFit || double.IsNaN(rowHeight))
					child.Arrange(new Rect());
				else {
					double cellWidth = finalSize.Width / cellsCount;
					child.Arrange(new Rect(viewModel.Row * cellWidth, viewModel.Column * rowHeight,
						Math.Max(0, viewModel.RowSpan * cellWidth), Math.Min(viewModel.ColumnSpan, rowsFit - viewModel.Column) * rowHeight));
				}
			}
			return finalSize;
		}
	}
}
