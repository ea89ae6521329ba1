// Stand-in for the outside MVVM library's cache of frozen solid brushes.
using System.Collections.Generic;
using System.Windows.Media;

namespace DevExpress.Mvvm.UI.Native {
	public static class BrushesCache {
		static readonly Dictionary<Color, SolidColorBrush> brushes = new Dictionary<Color, SolidColorBrush>();
		public static SolidColorBrush GetBrush(Color color) {
			lock(brushes) {
				SolidColorBrush brush;
				if(!brushes.TryGetValue(color, out brush)) {
					brush = new SolidColorBrush(color);
					brush.Freeze();
					brushes.Add(color, brush);
				}
				return brush;
			}
		}
	}
}
