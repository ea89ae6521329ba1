// Stand-in for the scheduling core's id of "no resource": one id that an appointment without resources holds and that matches any resource.
namespace DevExpress.XtraScheduler {
	public sealed class EmptyResourceId {
		internal EmptyResourceId() {
		}
	}
	public static class ResourceEmpty {
		static readonly EmptyResourceId id = new EmptyResourceId();
		public static object Id { get { return id; } }
	}
}
