// Stand-in for the scheduling core's mail-client export synchronizer (the client's calendar is an in-memory folder here).
namespace DevExpress.XtraScheduler.Outlook {
	public abstract class OutlookExportSynchronizer : OutlookSynchronizer {
		public abstract bool KeepOutlookData { get; set; }
		protected internal virtual int CalculateSourceObjectCount() {
			return Appointments.Count;
		}
	}
}
