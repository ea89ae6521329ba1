/*
 * Flag test on UpdateActions that is true only when every bit of checkedItem is set in action.
 */
namespace DevExpress.Xpf.Scheduling.Internal {
	public static class SchedulerUpdateActionsHelper {
		public static bool Contains(this UpdateActions action, UpdateActions checkedItem) {
			return (action & checkedItem) == checkedItem;
		}
	}
}
