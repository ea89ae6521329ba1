/*
 * Lays out a scheduler view's cell containers along one axis and keeps bound scroll and size
 * properties in step with the enclosing ScrollViewer. Measure gives each child a lane and a
 * position and sizes positions from the page or from the children's desired length. Arrange turns
 * positions into pixel starts and keeps them for converting scroll offsets. After each layout pass
 * while loaded, OnLayoutUpdated remeasures when the viewport has changed, syncs ScrollOffset in
 * positions or CellsScrollOffset in cells, copies the inner cell length to CellSize, and flags
 * which children lie in view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using DevExpress.Xpf.Scheduling.Internal;

namespace DevExpress.Xpf.Scheduling.Panels {
	// With ResourceColumns the items of each resource form a lane, in list order, and the lanes go side by side
	// horizontally, ResourcesPerPage of them from FirstVisibleResource on: across vertical items (month weeks), or
	// among horizontal ones (day columns), where items listed date by date show a page of resources in each date.
	public class CellContainersPanel : Panel {
		public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(CellContainersPanel),
			new FrameworkPropertyMetadata(Orientation.Horizontal, FrameworkPropertyMetadataOptions.AffectsMeasure));
		/// <summary>
		/// Above zero, each item's length is the viewport divided by this; at zero, items share the
		/// available length or, inside a scroller, take their desired length.
		/// </summary>
		public static readonly DependencyProperty ItemsPerPageProperty = DependencyProperty.Register("ItemsPerPage", typeof(double), typeof(CellContainersPanel),
			new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsMeasure));
		/// <summary>
		/// Scroll position along the item axis counted in positions, a fraction meaning part of
		/// one.
		/// </summary>
		public static readonly DependencyProperty ScrollOffsetProperty = DependencyProperty.Register("ScrollOffset", typeof(double), typeof(CellContainersPanel),
			new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
		/// <summary>
		/// Scroll position across the items, counted in cells of the inner cells panel.
		/// </summary>
		public static readonly DependencyProperty CellsScrollOffsetProperty = DependencyProperty.Register("CellsScrollOffset", typeof(double), typeof(CellContainersPanel),
			new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
		/// <summary>
		/// Written by the panel: how many cells fit in the viewer's viewport across the items.
		/// </summary>
		public static readonly DependencyProperty CellsViewportProperty = DependencyProperty.Register("CellsViewport", typeof(double), typeof(CellContainersPanel),
			new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
		/// <summary>
		/// Written by the panel from the inner cells panel's CellLength; NaN until one is found.
		/// </summary>
		public static readonly DependencyProperty CellSizeProperty = DependencyProperty.Register("CellSize", typeof(double), typeof(CellContainersPanel),
			new FrameworkPropertyMetadata(double.NaN, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
		public static readonly DependencyProperty ResourceColumnsProperty = DependencyProperty.Register("ResourceColumns", typeof(bool), typeof(CellContainersPanel),
			new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsMeasure));
		public static readonly DependencyProperty ResourcesPerPageProperty = DependencyProperty.Register("ResourcesPerPage", typeof(double), typeof(CellContainersPanel),
			new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsMeasure));
		/// <summary>
		/// Clamped by FirstLane so a full page of lanes stays in view.
		/// </summary>
		public static readonly DependencyProperty FirstVisibleResourceProperty = DependencyProperty.Register("FirstVisibleResource", typeof(double), typeof(CellContainersPanel),
			new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsArrange));
		/// <summary>
		/// Nearest ancestor ScrollViewer, looked up again at each measure.
		/// </summary>
		ScrollViewer scrollViewer;
		/// <summary>
		/// True when the item axis had unlimited room at measure, so the viewer scrolls along it;
		/// otherwise any viewer scrolls across.
		/// </summary>
		bool isScrolled;
		/// <summary>
		/// Viewport length seen at the last measure; a change while ItemsPerPage is set forces a
		/// new measure.
		/// </summary>
		double measuredViewport;
		/// <summary>
		/// Last pixel offset seen or requested, which tells a user's scroll from one the panel
		/// made; both syncs share it, but they never run in the same pass.
		/// </summary>
		double lastPixelOffset;
		/// <summary>
		/// Pixel start and length of each position from the last arrange, used to convert between
		/// pixel and position offsets.
		/// </summary>
		double[] starts = new double[0];
		double[] sizes = new double[0];
		int[] lanes = new int[0];
		int[] positions = new int[0];
		int lanesCount = 1;
		int positionsCount;
		/// <summary>
		/// True when items are listed resource by resource rather than date by date.
		/// </summary>
		bool resourceMajor = true;
		public CellContainersPanel() {
			ClipToBounds = true;
			// LayoutUpdated is handled only while loaded, and one call at load syncs at once.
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
		public double CellSize { get { return (double)GetValue(CellSizeProperty); } set { SetValue(CellSizeProperty, value); } }
		public bool ResourceColumns { get { return (bool)GetValue(ResourceColumnsProperty); } set { SetValue(ResourceColumnsProperty, value); } }
		public double ResourcesPerPage { get { return (double)GetValue(ResourcesPerPageProperty); } set { SetValue(ResourcesPerPageProperty, value); } }
		public double FirstVisibleResource { get { return (double)GetValue(FirstVisibleResourceProperty); } set { SetValue(FirstVisibleResourceProperty, value); } }
		bool IsHorizontal { get { return Orientation == Orientation.Horizontal; } }
		bool LanesAcross { get { return ResourceColumns && !IsHorizontal; } }
		bool LanesAlong { get { return ResourceColumns && IsHorizontal; } }
		double PageLanes { get { return ResourcesPerPage > 0 ? Math.Min(ResourcesPerPage, lanesCount) : lanesCount; } }
		/// <summary>
		/// Example: 5 lanes, 2 per page and FirstVisibleResource 4 give a first lane of min(4, 3) =
		/// 3.
		/// </summary>
		double FirstLane { get { return Math.Max(0, Math.Min(FirstVisibleResource, lanesCount - PageLanes)); } }
		/// <summary>
		/// Along the axis each position holds one slot per page lane, so 7 positions and 2 lanes
		/// give 14 slots.
		/// </summary>
		double SlotsCount { get { return LanesAlong ? PageLanes * positionsCount : positionsCount; } }
		double ScrollViewport {
			get {
				if(scrollViewer == null)
					return 0;
				return IsHorizontal ? scrollViewer.ViewportWidth : scrollViewer.ViewportHeight;
			}
		}
		/// <summary>
		/// Without ResourceColumns every child is its own position in lane 0. With them, lanes
		/// follow the first appearance of each resource and positions count within a lane: A1, B1,
		/// A2, B2 get lanes 0, 1, 0, 1 and positions 0, 0, 1, 1, while A1, A2, B1, B2 get lanes 0,
		/// 0, 1, 1 and positions 0, 1, 0, 1.
		/// </summary>
		void AssignLanes() {
			int count = InternalChildren.Count;
			lanes = new int[count];
			positions = new int[count];
			List<object> resources = new List<object>();
			List<int> counts = new List<int>();
			for(int i = 0; i < count; i++) {
				if(!ResourceColumns) {
					positions[i] = i;
					continue;
				}
				object resource = GetResource(InternalChildren[i]);
				int lane = resources.IndexOf(resource);
				if(lane < 0) {
					lane = resources.Count;
					resources.Add(resource);
					counts.Add(0);
				}
				lanes[i] = lane;
				positions[i] = counts[lane]++;
			}
			// At least one lane, so the page divisions never see zero.
			lanesCount = Math.Max(1, resources.Count);
			// The longest lane sets the position count; shorter lanes leave their last positions
			// empty.
			positionsCount = ResourceColumns ? counts.DefaultIfEmpty().Max() : count;
			// The first two children sharing a lane mark resource-by-resource listing; a single
			// child counts as that too.
			resourceMajor = count < 2 || lanes[1] == lanes[0];
		}
		static object GetResource(UIElement child) {
			object data = (child as FrameworkElement)?.DataContext;
			IIntervalResourceContainer container = data as IIntervalResourceContainer;
			// Children without an interval resource are grouped by their data object.
			return container != null ? container.IntervalResource.Resource : data;
		}
		protected override Size MeasureOverride(Size availableSize) {
			scrollViewer = FindScrollViewer();
			AssignLanes();
			double available = IsHorizontal ? availableSize.Width : availableSize.Height;
			double across = IsHorizontal ? availableSize.Height : availableSize.Width;
			isScrolled = double.IsPositiveInfinity(available);
			measuredViewport = ScrollViewport;
			double itemSize = GetItemSize(available);
			// Lanes across split the cross size evenly among page lanes, and the desired cross
			// size multiplies the largest child's by the same count.
			double laneAcross = LanesAcross ? across / PageLanes : across;
			double maxAcross = 0;
			foreach(UIElement child in InternalChildren) {
				child.Measure(IsHorizontal ? new Size(itemSize, laneAcross) : new Size(laneAcross, itemSize));
				maxAcross = Math.Max(maxAcross, IsHorizontal ? child.DesiredSize.Height : child.DesiredSize.Width);
			}
			double[] lengths = GetPositionLengths(itemSize);
			double length = lengths.Sum();
			if(LanesAcross)
				maxAcross *= PageLanes;
			return IsHorizontal ? new Size(length, maxAcross) : new Size(maxAcross, length);
		}
		// Items share the page, or take their desired length where nothing sets it; lanes side by side take the longest.
		double[] GetPositionLengths(double itemSize) {
			double[] lengths = new double[positionsCount];
			for(int i = 0; i < InternalChildren.Count; i++) {
				Size desired = InternalChildren[i].DesiredSize;
				lengths[positions[i]] = Math.Max(lengths[positions[i]], IsHorizontal ? desired.Width : desired.Height);
			}
			// A finite slot size times the lanes along gives each position's length. With infinite
			// size, lanes along take the longest desired length times the page lanes; otherwise
			// NaN keeps each position's own desired length.
			double uniform = double.IsPositiveInfinity(itemSize) ? (LanesAlong ? lengths.DefaultIfEmpty().Max() * PageLanes : double.NaN) : itemSize * (LanesAlong ? PageLanes : 1);
			for(int i = 0; i < positionsCount && !double.IsNaN(uniform); i++)
				lengths[i] = uniform;
			return lengths;
		}
		/// <summary>
		/// Example: 700 available and 7 positions give 100 per item, or 50 per slot with two page
		/// lanes along; in a scroller with ItemsPerPage 5 and a 600 viewport each item is 120.
		/// </summary>
		double GetItemSize(double available) {
			if(InternalChildren.Count == 0)
				return 0;
			double viewport = isScrolled ? measuredViewport : available;
			if(ItemsPerPage > 0 && viewport > 0)
				return viewport / ItemsPerPage;
			return isScrolled ? double.PositiveInfinity : available / SlotsCount;
		}
		protected override Size ArrangeOverride(Size finalSize) {
			double extent = IsHorizontal ? finalSize.Width : finalSize.Height;
			double acrossExtent = IsHorizontal ? finalSize.Height : finalSize.Width;
			sizes = GetPositionLengths(GetItemSize(extent));
			starts = new double[positionsCount];
			// Starts are running sums: sizes 100, 100, 100 give starts 0, 100, 200.
			for(int i = 1; i < positionsCount; i++)
				starts[i] = starts[i - 1] + sizes[i - 1];
			double pageLanes = PageLanes, firstLane = FirstLane;
			double laneAcross = LanesAcross ? acrossExtent / pageLanes : acrossExtent;
			for(int i = 0; i < InternalChildren.Count; i++) {
				UIElement child = InternalChildren[i];
				int lane = lanes[i], position = positions[i];
				double start = starts[position], size = sizes[position];
				if(LanesAlong) {
					// Example with 3 positions of 100 and 2 page lanes from lane 0: slots are 50.
					// Listed by resource, lane 1 at position 2 starts at (1 × 3 + 2) × 50 = 250,
					// while listed by date, lane 0 at position 2 starts at 200; off-page lanes
					// land before or past the page.
					size /= pageLanes;
					start = resourceMajor ? ((lane - firstLane) * positionsCount + position) * size : starts[position] + (lane - firstLane) * size;
				}
				// Off-page lanes across fall outside the panel, which clips to its bounds.
				double acrossStart = LanesAcross ? (lane - firstLane) * laneAcross : 0;
				child.Arrange(IsHorizontal ? new Rect(start, acrossStart, size, laneAcross) : new Rect(acrossStart, start, laneAcross, size));
				// Listed date by date, an off-page lane would overlap neighbouring positions, so
				// it is clipped to its own; otherwise a clip left by such a layout is cleared.
				if(LanesAlong && !resourceMajor)
					ClipToPosition(child, start, size, starts[position], sizes[position], laneAcross);
				else if(child.Clip != null)
					child.Clip = null;
			}
			return finalSize;
		}
		// Listed date by date, a resource column outside its date's page is cut off at the date's bounds.
		static void ClipToPosition(UIElement child, double start, double size, double positionStart, double positionSize, double across) {
			// Example: a position from 0 to 100 and a lane at 150 with size 50 give a zero-width
			// clip, which hides it, while a lane at 50 with size 50 lies inside and needs none.
			double visibleStart = Math.Max(start, positionStart);
			double visibleEnd = Math.Min(start + size, positionStart + positionSize);
			if(visibleStart <= start && visibleEnd >= start + size)
				child.Clip = null;
			else
				child.Clip = new RectangleGeometry(new Rect(visibleStart - start, 0, Math.Max(0, visibleEnd - visibleStart), across));
		}
		ScrollViewer FindScrollViewer() {
			for(DependencyObject parent = VisualTreeHelper.GetParent(this); parent != null; parent = VisualTreeHelper.GetParent(parent)) {
				ScrollViewer viewer = parent as ScrollViewer;
				if(viewer != null)
					return viewer;
			}
			return null;
		}
		static CellsPanel FindCellsPanel(DependencyObject element) {
			CellsPanel panel = element as CellsPanel;
			// Depth-first, returning the first CellsPanel found in the subtree.
			for(int i = 0; panel == null && i < VisualTreeHelper.GetChildrenCount(element); i++)
				panel = FindCellsPanel(VisualTreeHelper.GetChild(element, i));
			return panel;
		}
		void OnLayoutUpdated(object sender, EventArgs e) {
			if(scrollViewer != null && isScrolled) {
				// Item length comes from the viewport, which can change after measure, so a
				// changed viewport forces another measure before syncing.
				if(ItemsPerPage > 0 && ScrollViewport != measuredViewport) {
					InvalidateMeasure();
					return;
				}
				if(BindingOperations.IsDataBound(this, ScrollOffsetProperty))
					SyncScrollOffset(ScrollOffsetProperty, IsHorizontal, ToPixels, ToItems);
			}
			bool cellsBound = BindingOperations.IsDataBound(this, CellsScrollOffsetProperty);
			// The cells panel is looked up in the first child only, and only when a cell property
			// is bound.
			CellsPanel cells = InternalChildren.Count != 0 && (cellsBound || BindingOperations.IsDataBound(this, CellSizeProperty)) ? FindCellsPanel(InternalChildren[0]) : null;
			double cellSize = cells != null ? cells.CellLength : 0;
			if(cellSize > 0 && BindingOperations.IsDataBound(this, CellSizeProperty) && !AreClose(CellSize, cellSize))
				SetCurrentValue(CellSizeProperty, cellSize);
			// Cell scrolling runs only when the viewer scrolls across the items, on the other
			// axis; a 600-pixel viewport with 40-pixel cells gives CellsViewport 15.
			if(scrollViewer != null && !isScrolled && cellSize > 0 && cellsBound) {
				SetCurrentValue(CellsViewportProperty, (IsHorizontal ? scrollViewer.ViewportHeight : scrollViewer.ViewportWidth) / cellSize);
				SyncScrollOffset(CellsScrollOffsetProperty, !IsHorizontal, x => x * cellSize, x => x / cellSize);
			}
			UpdateVisibility();
		}
		// The offset is kept in items or cells: a scroll by the user is passed on to the property, and a new value of
		// the property or a change of sizes scrolls the viewer.
		void SyncScrollOffset(DependencyProperty property, bool horizontal, Func<double, double> toPixels, Func<double, double> toItems) {
			double pixelOffset = horizontal ? scrollViewer.HorizontalOffset : scrollViewer.VerticalOffset;
			// A pixel offset that moved since the last sync is the user's scroll and updates the
			// property.
			if(!AreClose(pixelOffset, lastPixelOffset)) {
				lastPixelOffset = pixelOffset;
				SetCurrentValue(property, toItems(pixelOffset));
				return;
			}
			double wanted = toPixels((double)GetValue(property));
			if(AreClose(wanted, pixelOffset))
				return;
			// Remembering the requested offset keeps the next pass from reading this scroll as the
			// user's.
			lastPixelOffset = wanted;
			if(horizontal)
				scrollViewer.ScrollToHorizontalOffset(wanted);
			else
				scrollViewer.ScrollToVerticalOffset(wanted);
		}
		double ToPixels(double itemOffset) {
			if(starts.Length == 0)
				return 0;
			// Offsets count positions, not lane slots: starts 0, 100, 200 with sizes 100 turn 1.5
			// into 150.
			int index = Math.Max(0, Math.Min(starts.Length - 1, (int)Math.Floor(itemOffset)));
			return starts[index] + (itemOffset - index) * sizes[index];
		}
		double ToItems(double pixelOffset) {
			// Finds the last position starting at or before the pixel offset, so with the same
			// arrays 250 gives 2.5; empty arrays leave the index at -1 and give 0.
			int index = starts.Length - 1;
			while(index > 0 && starts[index] > pixelOffset)
				index--;
			if(index < 0 || sizes[index] <= 0)
				return 0;
			return index + (pixelOffset - starts[index]) / sizes[index];
		}
		static bool AreClose(double a, double b) {
			// Half a pixel is the tolerance for offsets and cell sizes alike.
			return Math.Abs(a - b) < 0.5;
		}
		void UpdateVisibility() {
			// Visibility is judged within the viewer's viewport, or within the panel when there is
			// no viewer.
			UIElement root = (UIElement)scrollViewer ?? this;
			Rect viewport = scrollViewer != null ? new Rect(0, 0, scrollViewer.ViewportWidth, scrollViewer.ViewportHeight) : new Rect(RenderSize);
			foreach(UIElement child in InternalChildren) {
				ISupportDataVirtualization item = (child as FrameworkElement)?.DataContext as ISupportDataVirtualization;
				// Children made by a rebuild have no place yet; the next layout pass places them.
				if(item == null || !child.IsArrangeValid || !root.IsAncestorOf(child))
					continue;
				// A zero-width clip counts as hidden, so clipped-off lanes are not flagged
				// visible.
				Rect bounds = child.Clip != null ? child.Clip.Bounds : new Rect(child.RenderSize);
				bool visible = bounds.Width > 0 && child.TransformToAncestor(root).TransformBounds(bounds).IntersectsWith(viewport);
				// Only changes are written, and a child coming into view is invalidated.
				if(visible == item.IsVisible)
					continue;
				item.IsVisible = visible;
				if(visible)
					item.Invalidate();
			}
		}
	}
}
