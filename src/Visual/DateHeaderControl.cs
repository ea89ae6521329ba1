using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class DateHeaderControl : ContentControl {
		static DateHeaderControl() {
			DefaultStyleKeyProperty.OverrideMetadata(typeof(DateHeaderControl), new FrameworkPropertyMetadata(typeof(DateHeaderControl)));
		}
	}
}
