using System.Windows.Controls;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class ScrollPanelPresenter : ContentPresenter {
	}
}
