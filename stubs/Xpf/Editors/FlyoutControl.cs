// Stand-in for the outside editors library's flyout control.
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors.Flyout {
	public class FlyoutControl : ContentControl {
	}
}
