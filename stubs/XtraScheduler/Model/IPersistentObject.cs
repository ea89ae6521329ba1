// Stand-in for the scheduling core's contract of a stored object with custom fields.
namespace DevExpress.XtraScheduler {
	public interface IPersistentObject {
		CustomFieldCollection CustomFields { get; }
	}
}
