using System.Windows;

namespace DevExpress.Xpf.Scheduling {
	public partial class SchedulerControl {
		public event RecurrenceWindowShowingEventHandler RecurrenceWindowShowing;
		public event RemindersWindowShowingEventHandler RemindersWindowShowing;
		public void ShowAppointmentWindow(AppointmentItem appointment) {
			WindowsBehavior.ShowAppointmentWindow(appointment, false);
		}
		public void ShowNewAppointmentWindow() {
			WindowsBehavior.ShowAppointmentWindow(WindowsBehavior.CreateNewAppointmentItem(false, false), true);
		}
		public void ShowRemindersWindow() {
			WindowsBehavior.ShowRemindersWindow();
		}
		public void ShowGotoDateWindow() {
			WindowsBehavior.ShowGotoDateWindow();
		}
		internal bool RaiseAppointmentWindowShowing(Window window) {
			AppointmentWindowShowingEventArgs e = new AppointmentWindowShowingEventArgs(window);
			if(AppointmentWindowShowing != null)
				AppointmentWindowShowing(this, e);
			return !e.Cancel;
		}
		internal bool RaiseGotoDateWindowShowing(Window window) {
			GotoDateWindowShowingEventArgs e = new GotoDateWindowShowingEventArgs(window);
			if(GotoDateWindowShowing != null)
				GotoDateWindowShowing(this, e);
			return !e.Cancel;
		}
		internal bool RaiseRecurrenceWindowShowing(Window window) {
			RecurrenceWindowShowingEventArgs e = new RecurrenceWindowShowingEventArgs(window);
			if(RecurrenceWindowShowing != null)
				RecurrenceWindowShowing(this, e);
			return !e.Cancel;
		}
		internal bool RaiseRemindersWindowShowing(Window window) {
			RemindersWindowShowingEventArgs e = new RemindersWindowShowingEventArgs(window);
			if(RemindersWindowShowing != null)
				RemindersWindowShowing(this, e);
			return !e.Cancel;
		}
	}
}
