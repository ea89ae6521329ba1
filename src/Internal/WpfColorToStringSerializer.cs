/*
 * Converts between WPF colors and strings. ColorToString writes "#" plus eight hex digits, and
 * StringToColor reads that form back. StringToColor also accepts "0x" hex, named WPF colors, and
 * other names handled by the Windows Forms serializer.
 */
namespace DevExpress.Xpf.Scheduling.Internal {
	using System.Collections.Generic;
	using System.Windows.Media;
	using System.Reflection;
	using System.Globalization;
	using DevExpress.XtraScheduler.Internal;
	public class WpfColorToStringSerializer {
		static readonly Dictionary<string, Color> KnownColors;
		/// <summary>
		/// The name table is filled once per process from the static properties of Colors and is
		/// keyed by the exact property name, such as "Red".
		/// </summary>
		static WpfColorToStringSerializer() {
			PropertyInfo[] knownColorProperties = typeof(Colors).GetProperties();
			KnownColors = new Dictionary<string, Color>(knownColorProperties.Length);
			FillKnownValues(knownColorProperties);
		}
		static void FillKnownValues(PropertyInfo[] knownColorProperties) {
			foreach (PropertyInfo pi in knownColorProperties) {
				object color = pi.GetValue(null, null);
				KnownColors[pi.Name] = (Color)color;
			}
		}
		public static Color StringToColor(string colorName) {
			if (string.IsNullOrEmpty(colorName)) {
				return ColorExtensions.FromArgb(0);
			}
			if (colorName.StartsWith("#")) {
				// Only the eight characters after the prefix are read, so "#FFFF0000" parses to
				// -65536 and any trailing characters are ignored.
				string colorValue = colorName.Substring(1, 8);
				int argb = int.Parse(colorValue, NumberStyles.HexNumber);
				return ColorExtensions.FromArgb(argb);
			} else if (colorName.StartsWith("0x")) {
				string colorValue = colorName.Substring(2, 8);
				int argb = int.Parse(colorValue, NumberStyles.HexNumber);
				return ColorExtensions.FromArgb(argb);
			} else {
				Color color;
				if (KnownColors.TryGetValue(colorName, out color)) {
					return color;
				}
				System.Drawing.Color winColor = WinColorToStringSerializer.StringToColor(colorName);
				return ColorExtensions.FromArgb(winColor.ToArgb());
			}
		}
		public static string ColorToString(Color color) {
			return string.Format("#{0:X8}", color.ToArgb());
		}
	}
}
