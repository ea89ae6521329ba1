/*
 * Adds no members to its base collection of views.
 */
namespace DevExpress.Xpf.Scheduling {
	public class ViewCollection: SchedulerFrameworkComponentCollection<ViewBase> {
	}
}
