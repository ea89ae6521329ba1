/*
 * Tags events by kind with implicit values 0 to 6: three mouse events, then four drag events.
 */
namespace DevExpress.Xpf.Scheduling.Input {
	public enum SchedulerMouseEventType {
		MouseMove,
		MouseDown,
		MouseUp,
		DragEnter,
		DragDrop,
		DragOver,
		DragLeave
	}
}
