/*
 * Code-behind for the main window; it only loads the content defined in XAML.
 */
using System.Windows;

namespace Example {
	public partial class MainWindow : Window {
		public MainWindow() {
			InitializeComponent();
		}
	}
}
