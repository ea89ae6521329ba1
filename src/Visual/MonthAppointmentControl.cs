using System.Windows;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class MonthAppointmentControl : AppointmentControl {
		static MonthAppointmentControl() {
			DefaultStyleKeyProperty.OverrideMetadata(typeof(MonthAppointmentControl), new FrameworkPropertyMetadata(typeof(MonthAppointmentControl)));
		}
		protected override bool IsVertical { get { return false; } }
	}
}
