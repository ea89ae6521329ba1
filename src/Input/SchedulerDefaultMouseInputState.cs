/*
 * Default idle mouse state, which reacts only to the wheel: in a month-style view it moves the
 * view start by a week when the visible range already touches that edge of the view interval.
 */
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.Xpf.Scheduling.Internal;

namespace DevExpress.Xpf.Scheduling.Input {
	public class SchedulerDefaultMouseInputState : SchedulerMouseInputState {
		public SchedulerDefaultMouseInputState([System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]SchedulerMouseInputHandler mouseHandler)
			: base(mouseHandler) {
		}
		public override void OnMouseWheel(MouseWheelEventArgs e) {
			IMonthView innerActiveView = Scheduler.ActiveView as IMonthView;
			if (innerActiveView == null) return;
			DevExpress.XtraScheduler.TimeInterval visibleInterval = Scheduler.InnerVisibleIntervals.Interval;
			// Example: a negative Delta with the visible end equal to the view end moves the start
			// 7 days later, and a positive Delta at the start moves it 7 days earlier. A Delta of
			// 0, or a view that is not month-style, does nothing.
			if (e.Delta < 0) {
				if (visibleInterval.End == innerActiveView.ViewInterval.End) {
					innerActiveView.UpdateStartOnScroll(Scheduler.Start.AddDays(7));
				}
			}
			if (e.Delta > 0) {
				if (visibleInterval.Start == innerActiveView.ViewInterval.Start) {
					innerActiveView.UpdateStartOnScroll(Scheduler.Start.AddDays(-7));
				}
			}
		}
	}
}
