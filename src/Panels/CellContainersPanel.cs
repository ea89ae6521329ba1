using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Panels {
	public class CellContainersPanel : Panel {
		public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(CellContainersPanel),
			new FrameworkPropertyMetadata(Orientation.Horizontal, FrameworkPropertyMetadataOptions.AffectsMeasure));
		public static readonly DependencyProperty ItemsPerPageProperty = DependencyProperty.Register("ItemsPerPage", typeof(double), typeof(CellContainersPanel),
			new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsMeasure));
		public static readonly DependencyProperty ScrollOffsetProperty = DependencyProperty.Register("ScrollOffset", typeof(double), typeof(CellContainersPanel),
			new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
		public static readonly DependencyProperty CellsScrollOffsetProperty = DependencyProperty.Register("CellsScrollOffset", typeof(double), typeof(CellContainersPanel),
			new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
		public static readonly DependencyProperty CellsViewportProperty = DependencyProperty.Register("CellsViewport", typeof(double), typeof(CellContainersPanel),
			new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
		ScrollViewer scrollViewer;
		bool isScrolled;
		double measuredViewport;
		double lastPixelOffset;
		double[] starts = new double[0];
		double[] sizes = new double[0];
		double cellSize;
		public CellContainersPanel() {
			Loaded += (s, e) => {
				LayoutUpdated += OnLayoutUpdated;
				OnLayoutUpdated(this, EventArgs.Empty);
			};
			Unloaded += (s, e) => LayoutUpdated -= OnLayoutUpdated;
		}
		public Orientation Orientation { get { return (Orientation)GetValue(OrientationProperty); } set { SetValue(OrientationProperty, value); } }
		public double ItemsPerPage { get { return (double)GetValue(ItemsPerPageProperty); } set { SetValue(ItemsPerPageProperty, value); } }
		public double ScrollOffset { get { return (double)GetValue(ScrollOffsetProperty); } set { SetValue(ScrollOffsetProperty, value); } }
		public double CellsScrollOffset { get { return (double)GetValue(CellsScrollOffsetProperty); } set { SetValue(CellsScrollOffsetProperty, value); } }
		public double CellsViewport { get { return (double)GetValue(CellsViewportProperty); } set { SetValue(CellsViewportProperty, value); } }
		bool IsHorizontal { get { return Orientation == Orientation.Horizontal; } }
		double ScrollViewport {
			get {
				if(scrollViewer == null)
					return 0;
				return IsHorizontal ? scrollViewer.ViewportWidth : scrollViewer.ViewportHeight;
			}
		}
		protected override Size MeasureOverride(Size availableSize) {
			scrollViewer = FindScrollViewer();
			double available = IsHorizontal ? availableSize.Width : availableSize.Height;
			double across = IsHorizontal ? availableSize.Height : availableSize.Width;
			isScrolled = double.IsPositiveInfinity(available);
			measuredViewport = ScrollViewport;
			double itemSize = GetItemSize(available);
			double length = 0, maxAcross = 0;
			foreach(UIElement child in InternalChildren) {
				child.Measure(IsHorizontal ? new Size(itemSize, across) : new Size(across, itemSize));
				Size desired = child.DesiredSize;
				length += double.IsPositiveInfinity(itemSize) ? (IsHorizontal ? desired.Width : desired.Height) : itemSize;
				maxAcross = Math.Max(maxAcross, IsHorizontal ? desired.Height : desired.Width);
			}
			return IsHorizontal ? new Size(length, maxAcross) : new Size(maxAcross, length);
		}
		double GetItemSize(double available) {
			int count = InternalChildren.Count;
			if(count == 0)
				return 0;
			double viewport = isScrolled ? measuredViewport : available;
			if(ItemsPerPage > 0 && viewport > 0)
				return viewport / ItemsPerPage;
			return isScrolled ? double.PositiveInfinity : available / count;
		}
		protected override Size ArrangeOverride(Size finalSize) {
			int count = InternalChildren.Count;
			double extent = IsHorizontal ? finalSize.Width : finalSize.Height;
			double itemSize = GetItemSize(extent);
			starts = new double[count];
			sizes = new double[count];
			double offset = 0;
			for(int i = 0; i < count; i++) {
				UIElement child = InternalChildren[i];
				double size = double.IsPositiveInfinity(itemSize) ? (IsHorizontal ? child.DesiredSize.Width : child.DesiredSize.Height) : itemSize;
				child.Arrange(IsHorizontal ? new Rect(offset, 0, size, finalSize.Height) : new Rect(0, offset, finalSize.Width, size));
				starts[i] = offset;
				sizes[i] = size;
				offset += size;
			}
			ICellContainerViewModel first = count == 0 ? null : (InternalChildren[0] as FrameworkElement)?.DataContext as ICellContainerViewModel;
			int cellsCount = first != null && first.Cells != null ? first.Cells.Count : 0;
			cellSize = cellsCount == 0 ? 0 : (IsHorizontal ? finalSize.Height : finalSize.Width) / cellsCount;
			return finalSize;
		}
		ScrollViewer FindScrollViewer() {
			for(DependencyObject parent = VisualTreeHelper.GetParent(this); parent != null; parent = VisualTreeHelper.GetParent(parent)) {
				ScrollViewer viewer = parent as ScrollViewer;
				if(viewer != null)
					return viewer;
			}
			return null;
		}
		void OnLayoutUpdated(object sender, EventArgs e) {
			if(scrollViewer != null && isScrolled) {
				if(ItemsPerPage > 0 && ScrollViewport != measuredViewport) {
					InvalidateMeasure();
					return;
				}
				if(BindingOperations.IsDataBound(this, ScrollOffsetProperty))
					SyncScrollOffset(ScrollOffsetProperty, IsHorizontal, ToPixels, ToItems);
			}
			if(scrollViewer != null && !isScrolled && cellSize > 0 && BindingOperations.IsDataBound(this, CellsScrollOffsetProperty)) {
				SetCurrentValue(CellsViewportProperty, (IsHorizontal ? scrollViewer.ViewportHeight : scrollViewer.ViewportWidth) / cellSize);
				SyncScrollOffset(CellsScrollOffsetProperty, !IsHorizontal, x => x * cellSize, x => x / cellSize);
			}
			UpdateVisibility();
		}
		// The offset is kept in items or cells: a scroll by the user is passed on to the property, and a new value of
		// the property or a change of sizes scrolls the viewer.
		void SyncScrollOffset(DependencyProperty property, bool horizontal, Func<double, double> toPixels, Func<double, double> toItems) {
			double pixelOffset = horizontal ? scrollViewer.HorizontalOffset : scrollViewer.VerticalOffset;
			if(!AreClose(pixelOffset, lastPixelOffset)) {
				lastPixelOffset = pixelOffset;
				SetCurrentValue(property, toItems(pixelOffset));
				return;
			}
			double wanted = toPixels((double)GetValue(property));
			if(AreClose(wanted, pixelOffset))
				return;
			lastPixelOffset = wanted;
			if(horizontal)
				scrollViewer.ScrollToHorizontalOffset(wanted);
			else
				scrollViewer.ScrollToVerticalOffset(wanted);
		}
		double ToPixels(double itemOffset) {
			if(starts.Length == 0)
				return 0;
			int index = Math.Max(0, Math.Min(starts.Length - 1, (int)Math.Floor(itemOffset)));
			return starts[index] + (itemOffset - index) * sizes[index];
		}
		double ToItems(double pixelOffset) {
			int index = starts.Length - 1;
			while(index > 0 && starts[index] > pixelOffset)
				index--;
			if(index < 0 || sizes[index] <= 0)
				return 0;
			return index + (pixelOffset - starts[index]) / sizes[index];
		}
		static bool AreClose(double a, double b) {
			return Math.Abs(a - b) < 0.5;
		}
		void UpdateVisibility() {
			UIElement root = (UIElement)scrollViewer ?? this;
			Rect viewport = scrollViewer != null ? new Rect(0, 0, scrollViewer.ViewportWidth, scrollViewer.ViewportHeight) : new Rect(RenderSize);
			foreach(UIElement child in InternalChildren) {
				ISupportDataVirtualization item = (child as FrameworkElement)?.DataContext as ISupportDataVirtualization;
				// Children made by a rebuild have no place yet; the next layout pass places them.
				if(item == null || !child.IsArrangeValid || !root.IsAncestorOf(child))
					continue;
				bool visible = child.TransformToAncestor(root).TransformBounds(new Rect(child.RenderSize)).IntersectsWith(viewport);
				if(visible == item.IsVisible)
					continue;
				item.IsVisible = visible;
				if(visible)
					item.Invalidate();
			}
		}
	}
}
