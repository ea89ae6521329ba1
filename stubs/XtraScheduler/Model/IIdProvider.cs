// Stand-in for the scheduling core's contract of an object whose id the core assigns.
namespace DevExpress.XtraScheduler {
	public interface IIdProvider {
		void SetId(object id);
	}
}
