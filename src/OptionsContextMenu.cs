/*
 * A scheduler framework component with no members of its own.
 */
namespace DevExpress.Xpf.Scheduling {
	public class OptionsContextMenu : SchedulerFrameworkComponent {
	}
}
