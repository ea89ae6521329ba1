// Stand-in for the scheduling core's resource abstraction.
namespace DevExpress.XtraScheduler {
	public interface Resource {
		object Id { get; }
		string Caption { get; }
		bool Visible { get; set; }
	}
}
