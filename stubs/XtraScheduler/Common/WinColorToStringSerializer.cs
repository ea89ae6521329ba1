// Stand-in for the scheduling core's parser of color names in the Windows Forms color format.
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
