// Stand-in for the outside MVVM library's visual tree helper.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace DevExpress.Mvvm.UI {
	public static class LayoutTreeHelper {
		public static IEnumerable<DependencyObject> GetVisualParents(DependencyObject child) {
			for(DependencyObject parent = VisualTreeHelper.GetParent(child); parent != null; parent = VisualTreeHelper.GetParent(parent))
				yield return parent;
		}
	}
}
