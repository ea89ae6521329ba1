// Stand-in for the outside UI library's helper that tints colours by the current theme palette.
using System;
using System.Windows.Media;

namespace DevExpress.Xpf.Utils {
	public static class BlendHelper2 {
		static Color? palette;
		public static event EventHandler PaletteChanged;
		public static Color? Palette {
			get { return palette; }
			set {
				if(palette == value) return;
				palette = value;
				EventHandler handler = PaletteChanged;
				if(handler != null)
					handler(null, EventArgs.Empty);
			}
		}
		public static Color CalcPalette(Color color) {
			if(!palette.HasValue)
				return color;
			Color tint = palette.Value;
			return Color.FromArgb(color.A, (byte)(color.R * tint.R / 255), (byte)(color.G * tint.G / 255), (byte)(color.B * tint.B / 255));
		}
	}
}
