using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class SchedulerScrollViewer : ScrollViewer {
		static SchedulerScrollViewer() {
			DefaultStyleKeyProperty.OverrideMetadata(typeof(SchedulerScrollViewer), new FrameworkPropertyMetadata(typeof(SchedulerScrollViewer)));
		}
	}
}
