/*
 * A content control whose only change is to look up its default style by its own type.
 */
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class ResourceHeaderControl : ContentControl {
		static ResourceHeaderControl() {
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ResourceHeaderControl), new FrameworkPropertyMetadata(typeof(ResourceHeaderControl)));
		}
	}
}
