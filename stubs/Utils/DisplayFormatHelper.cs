// Stand-in for the outside utility library's default date display formats.
using System.Collections.Generic;

namespace DevExpress.Internal {
	public static class DisplayFormatHelper {
		public static IEnumerable<string> TimelineYear { get { return new[] { "{0:yyyy}" }; } }
	}
}
