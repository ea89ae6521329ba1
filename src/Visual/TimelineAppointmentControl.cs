/*
 * An AppointmentControl with its own type-keyed default style, whose IsVertical override always
 * returns false.
 */
using System.Windows;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class TimelineAppointmentControl : AppointmentControl {
		static TimelineAppointmentControl() {
			DefaultStyleKeyProperty.OverrideMetadata(typeof(TimelineAppointmentControl), new FrameworkPropertyMetadata(typeof(TimelineAppointmentControl)));
		}
		protected override bool IsVertical { get { return false; } }
	}
}
