// Stand-in for the scheduling core's id of "no resource", which the iCalendar exchange reports for an appointment without resources.
namespace DevExpress.XtraScheduler {
	public static class ResourceEmpty {
		static readonly object id = new object();
		public static object Id { get { return id; } }
	}
}
