using System.Windows;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class AllDayAppointmentControl : AppointmentControl {
		static AllDayAppointmentControl() {
			DefaultStyleKeyProperty.OverrideMetadata(typeof(AllDayAppointmentControl), new FrameworkPropertyMetadata(typeof(AllDayAppointmentControl)));
		}
		protected override bool IsVertical { get { return false; } }
	}
}
