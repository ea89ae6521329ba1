// Stand-in for the scheduling core's parser of stored color names and #RRGGBB values.
using System;
using System.Drawing;

namespace DevExpress.XtraScheduler.Internal {
	public static class WinColorToStringSerializer {
		public static Color StringToColor(string value) {
			if(string.IsNullOrEmpty(value))
				return Color.Empty;
			try {
				return ColorTranslator.FromHtml(value);
			} catch(Exception) {
				return Color.Empty;
			}
		}
	}
}
