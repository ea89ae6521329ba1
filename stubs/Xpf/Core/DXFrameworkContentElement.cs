// Stand-in for the outside UI library's base content element.
using System.Windows;

namespace DevExpress.Xpf.Core {
	public class DXFrameworkContentElement : FrameworkContentElement {
	}
}
