using System.Windows;

namespace DevExpress.Xpf.Scheduling.Themes {
	public partial class TimeRulerWindow : Window {
		public TimeRulerWindow() {
			InitializeComponent();
		}
		void OnCloseClick(object sender, RoutedEventArgs e) {
			Close();
		}
	}
}
