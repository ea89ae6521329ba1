// Stand-in for the outside UI library's theme palette helper; no palette is ever set here, so colours pass through untinted and no change is raised.
using System;
using System.Windows.Media;

namespace DevExpress.Xpf.Utils {
	public static class BlendHelper2 {
		public static event EventHandler PaletteChanged { add { } remove { } }
		public static Color CalcPalette(Color color) {
			return color;
		}
	}
}
