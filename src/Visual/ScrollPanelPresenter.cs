using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class ScrollPanelPresenter : ContentPresenter {
		static ScrollPanelPresenter() {
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ScrollPanelPresenter), new FrameworkPropertyMetadata(typeof(ScrollPanelPresenter)));
		}
	}
}
