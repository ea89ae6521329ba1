using System.Windows;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class DayAppointmentControl : AppointmentControl {
		static DayAppointmentControl() {
			DefaultStyleKeyProperty.OverrideMetadata(typeof(DayAppointmentControl), new FrameworkPropertyMetadata(typeof(DayAppointmentControl)));
		}
		protected override bool IsVertical { get { return true; } }
	}
}
