/*
 * A content control whose only change is to take its default style by its own type.
 */
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class TimeRulerCellControl : ContentControl {
		static TimeRulerCellControl() {
			DefaultStyleKeyProperty.OverrideMetadata(typeof(TimeRulerCellControl), new FrameworkPropertyMetadata(typeof(TimeRulerCellControl)));
		}
	}
}
