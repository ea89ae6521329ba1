/*
 * A horizontal scroll bar whose range follows two dependency properties. A change to either
 * property re-runs UpdateRange, which sets the visibility, the Maximum, and the thumb and page
 * size.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace DevExpress.Xpf.Scheduling.Visual {
	// Scrolls a view's resources a page of ResourcesPerPage at a time; shown only while some resources are off the page.
	public class ResourceScrollBar : ScrollBar {
		public static readonly DependencyProperty ResourcesCountProperty = DependencyProperty.Register("ResourcesCount", typeof(double), typeof(ResourceScrollBar),
			new PropertyMetadata(0d, (d, e) => ((ResourceScrollBar)d).UpdateRange()));
		public static readonly DependencyProperty ResourcesPerPageProperty = DependencyProperty.Register("ResourcesPerPage", typeof(double), typeof(ResourceScrollBar),
			new PropertyMetadata(0d, (d, e) => ((ResourceScrollBar)d).UpdateRange()));
		public ResourceScrollBar() {
			Orientation = Orientation.Horizontal;
			SmallChange = 1;
			// Runs once here, so a new bar with both counts at 0 starts collapsed.
			UpdateRange();
		}
		public double ResourcesCount { get { return (double)GetValue(ResourcesCountProperty); } set { SetValue(ResourcesCountProperty, value); } }
		public double ResourcesPerPage { get { return (double)GetValue(ResourcesPerPageProperty); } set { SetValue(ResourcesPerPageProperty, value); } }
		/// <summary>
		/// Paging needs more resources than fit on a page. With 10 resources and 4 per page,
		/// Maximum is 6 and the viewport and large change are 4, so the first index runs from 0 to
		/// 6. With 3 resources, or with a per-page of 0, the bar collapses and Maximum is 0.
		/// </summary>
		void UpdateRange() {
			bool paged = ResourcesPerPage > 0 && ResourcesCount > ResourcesPerPage;
			Visibility = paged ? Visibility.Visible : Visibility.Collapsed;
			Maximum = paged ? ResourcesCount - ResourcesPerPage : 0;
			ViewportSize = LargeChange = Math.Max(1, ResourcesPerPage);
		}
	}
}
