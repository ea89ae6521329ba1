/*
 * Converts WPF colors to and from packed integers: ARGB with alpha in the high byte, and OLE
 * values with red in the low byte, blue in bits 16 to 23 and no alpha.
 */
#region Using Directives


using System.Windows.Media;
#endregion
namespace DevExpress.Xpf.Scheduling.Internal {
	using System;
	internal static class ColorExtensions {
		private const int Win32RedShift = 0;
		private const int Win32GreenShift = 8;
		private const int Win32BlueShift = 16;
		public static Color Empty { get { return Color.FromArgb(0, 0, 0, 0); } }
		public static int ToArgb(this Color color) {
			// On a little-endian machine the reversed byte order puts alpha highest, so opaque red
			// gives 0xFFFF0000.
			return BitConverter.ToInt32(new byte[]{color.B, color.G, color.R, color.A}, 0);
		}
		public static int ToOle(this Color color) {
			return color.R << Win32RedShift | color.G << Win32GreenShift | color.B << Win32BlueShift;
		}
		public static Color FromArgb(int argb) {
			var bytes = BitConverter.GetBytes(argb);
			return Color.FromArgb(bytes[3], bytes[2], bytes[1], bytes[0]);
		}
		public static Color FromOle(int ole) {
			return Color.FromArgb(255, (byte)((ole >> Win32RedShift) & 0xFF), (byte)((ole >> Win32GreenShift) & 0xFF), (byte)((ole >> Win32BlueShift) & 0xFF));
		}
	}
}
