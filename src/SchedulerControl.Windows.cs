/*
 * Opens the scheduler's dialog windows through WindowsBehavior and raises the cancellable events
 * fired before each window appears. Each window-showing method wraps the window in event args,
 * lets the handlers cancel and reports whether the window may be shown. HitTimeRuler reads the
 * mouse handler's current hit to find the ruler under the pointer.
 */
using System.Linq;
using System.Windows;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling {
	public partial class SchedulerControl {
		public event RecurrenceWindowShowingEventHandler RecurrenceWindowShowing;
		public event RemindersWindowShowingEventHandler RemindersWindowShowing;
		public event TimeRulerWindowShowingEventHandler TimeRulerWindowShowing;
		public void ShowAppointmentWindow(AppointmentItem appointment) {
			WindowsBehavior.ShowAppointmentWindow(appointment, false);
		}
		public void ShowNewAppointmentWindow() {
			// Unlike ShowAppointmentWindow, this passes a newly created item and true as the
			// second argument.
			WindowsBehavior.ShowAppointmentWindow(WindowsBehavior.CreateNewAppointmentItem(false, false), true);
		}
		public void ShowRemindersWindow() {
			WindowsBehavior.ShowRemindersWindow();
		}
		public void ShowGotoDateWindow() {
			WindowsBehavior.ShowGotoDateWindow();
		}
		// The ruler whose cell was last hit, found through the data context of the cell's ruler column.
		internal TimeRuler HitTimeRuler {
			get {
				ISchedulerHitInfo hitInfo = MouseHandler.CurrentHitInfo;
				// No ruler is returned when nothing was hit or the hit is not on a ruler.
				if(hitInfo == null || (hitInfo.HitTestType & SchedulerHitTestType.Ruler) == 0)
					return null;
				// Walks the visual parents of the hit element and takes the first one whose data
				// context is a ruler view model.
				TimeRulerViewModel ruler = LayoutTreeHelper.GetVisualParents(hitInfo.Element).OfType<FrameworkElement>().Select(x => x.DataContext).OfType<TimeRulerViewModel>().FirstOrDefault();
				return ruler == null ? null : ruler.Ruler;
			}
		}
		internal bool RaiseAppointmentWindowShowing(Window window) {
			AppointmentWindowShowingEventArgs e = new AppointmentWindowShowingEventArgs(window);
			if(AppointmentWindowShowing != null)
				AppointmentWindowShowing(this, e);
			// False when a handler set Cancel, telling the caller not to show the window; with no
			// handlers the result is true.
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
		internal bool RaiseTimeRulerWindowShowing(Window window) {
			TimeRulerWindowShowingEventArgs e = new TimeRulerWindowShowingEventArgs(window);
			if(TimeRulerWindowShowing != null)
				TimeRulerWindowShowing(this, e);
			return !e.Cancel;
		}
	}
}
