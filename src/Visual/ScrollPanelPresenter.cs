/*
 * Implements IScrollInfo for a single child. Measure and arrange both feed SetScrollData, which
 * clamps the offset to the range that the extent and viewport allow and stores all three. It tells
 * ScrollOwner to refresh only when one of them changed. The line, page, wheel and MakeVisible
 * calls all move the offset through that same method, so each is clamped the same way, and a
 * changed offset schedules a new arrange that shifts the child.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace DevExpress.Xpf.Scheduling.Visual {
	// The visible part of a scroll viewer that lets its content scroll: the content is measured at full length in the
	// directions that scroll and shown moved by the offsets, so the presenter's size and points are those of the viewport.
	public class ScrollPanelPresenter : ContentPresenter, IScrollInfo {
		/// <summary>
		/// Pixels per line step. A wheel notch moves the system's wheel line count times this.
		/// </summary>
		const double LineSize = 16;
		Size extent;
		Size viewport;
		Vector offset;
		public bool CanHorizontallyScroll { get; set; }
		public bool CanVerticallyScroll { get; set; }
		public ScrollViewer ScrollOwner { get; set; }
		public double ExtentWidth { get { return extent.Width; } }
		public double ExtentHeight { get { return extent.Height; } }
		public double ViewportWidth { get { return viewport.Width; } }
		public double ViewportHeight { get { return viewport.Height; } }
		public double HorizontalOffset { get { return offset.X; } }
		public double VerticalOffset { get { return offset.Y; } }
		double WheelSize { get { return SystemParameters.WheelScrollLines * LineSize; } }
		protected override Size MeasureOverride(Size constraint) {
			// The child is measured without limit in each direction that can scroll, so its
			// desired size there becomes the full extent.
			Size desired = base.MeasureOverride(new Size(CanHorizontallyScroll ? double.PositiveInfinity : constraint.Width, CanVerticallyScroll ? double.PositiveInfinity : constraint.Height));
			SetScrollData(desired, constraint, offset);
			// The presenter asks for no more than the constraint, so a larger child scrolls
			// instead of growing the presenter.
			return new Size(Math.Min(desired.Width, constraint.Width), Math.Min(desired.Height, constraint.Height));
		}
		protected override Size ArrangeOverride(Size arrangeSize) {
			SetScrollData(extent, arrangeSize, offset);
			// The child is placed at minus the offset and is at least the viewport's size, so a
			// child smaller than the viewport still fills it.
			if(VisualChildrenCount > 0)
				((UIElement)GetVisualChild(0)).Arrange(new Rect(new Point(-offset.X, -offset.Y), new Size(Math.Max(extent.Width, arrangeSize.Width), Math.Max(extent.Height, arrangeSize.Height))));
			return arrangeSize;
		}
		void SetScrollData(Size newExtent, Size newViewport, Vector newOffset) {
			// Offsets clamp to 0 through extent minus viewport. With an extent 1000 wide and a
			// viewport of 300, a request of 800 becomes 700. A viewport wider than the extent
			// gives a negative maximum, so the offset is 0.
			newOffset = new Vector(CoerceOffset(newOffset.X, newExtent.Width - newViewport.Width), CoerceOffset(newOffset.Y, newExtent.Height - newViewport.Height));
			if(newExtent == extent && newViewport == viewport && newOffset == offset)
				return;
			// Only a moved offset needs the child placed again here; the extent and viewport
			// arrive from measure and arrange themselves.
			if(newOffset != offset)
				InvalidateArrange();
			extent = newExtent;
			viewport = newViewport;
			offset = newOffset;
			if(ScrollOwner != null)
				ScrollOwner.InvalidateScrollInfo();
		}
		static double CoerceOffset(double value, double max) {
			return Math.Max(0, Math.Min(value, max));
		}
		public void SetHorizontalOffset(double value) {
			SetScrollData(extent, viewport, new Vector(value, offset.Y));
		}
		public void SetVerticalOffset(double value) {
			SetScrollData(extent, viewport, new Vector(offset.X, value));
		}
		public void LineUp() { SetVerticalOffset(offset.Y - LineSize); }
		public void LineDown() { SetVerticalOffset(offset.Y + LineSize); }
		public void LineLeft() { SetHorizontalOffset(offset.X - LineSize); }
		public void LineRight() { SetHorizontalOffset(offset.X + LineSize); }
		public void PageUp() { SetVerticalOffset(offset.Y - viewport.Height); }
		public void PageDown() { SetVerticalOffset(offset.Y + viewport.Height); }
		public void PageLeft() { SetHorizontalOffset(offset.X - viewport.Width); }
		public void PageRight() { SetHorizontalOffset(offset.X + viewport.Width); }
		public void MouseWheelUp() { SetVerticalOffset(offset.Y - WheelSize); }
		public void MouseWheelDown() { SetVerticalOffset(offset.Y + WheelSize); }
		public void MouseWheelLeft() { SetHorizontalOffset(offset.X - WheelSize); }
		public void MouseWheelRight() { SetHorizontalOffset(offset.X + WheelSize); }
		// Scrolls the least that shows the rectangle, its start first when it is longer than the viewport.
		public Rect MakeVisible(System.Windows.Media.Visual visual, Rect rectangle) {
			// Returns Rect.Empty for an empty rectangle, a null visual, or a visual outside this
			// presenter.
			if(rectangle.IsEmpty || visual == null || !IsAncestorOf(visual))
				return Rect.Empty;
			// Converts the rectangle into presenter coordinates, where 0 is the viewport's current
			// top-left corner.
			Rect rect = visual.TransformToAncestor(this).TransformBounds(rectangle);
			Vector old = offset;
			SetScrollData(extent, viewport, offset + new Vector(GetShift(rect.Left, rect.Right, viewport.Width), GetShift(rect.Top, rect.Bottom, viewport.Height)));
			// Moves the result by the shift that was actually applied after clamping, so it gives
			// where the rectangle now sits in the viewport.
			rect.Offset(old - offset);
			return rect;
		}
		/// <summary>
		/// With a length of 300, a span from 350 to 400 shifts by 100, and a span from -50 to 20
		/// shifts by -50. A span already inside the viewport shifts by 0.
		/// </summary>
		static double GetShift(double start, double end, double length) {
			if(start < 0 || end - start > length)
				return start;
			return Math.Max(0, end - length);
		}
	}
}
