using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Scheduling.Visual {
	public abstract class ViewControlBase : Control {
		static ViewControlBase() {
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ViewControlBase), new FrameworkPropertyMetadata(typeof(ViewControlBase)));
		}
	}
}
