/*
 * A collection of appointments that turns AllowDuplicates off.
 */
namespace DevExpress.Xpf.Scheduling {
	public class AppointmentItemCollection : SourceObjectContainerCollection<AppointmentItem> {
		protected override bool AllowDuplicates { get { return false; } }
	}
}
