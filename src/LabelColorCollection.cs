/*
 * A plain list of WPF colors with no members of its own.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace DevExpress.Xpf.Scheduling {
	public class LabelColorCollection : List<Color> {
	}
}
