/*
 * A status list without duplicates. GetByType returns the first status of the requested type;
 * otherwise it returns the fallback, which is the first status, or a new Custom status when the
 * list is empty.
 */
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling {
	public class AppointmentStatusItemCollection : SourceObjectContainerCollection<AppointmentStatusItem> {
		protected override bool AllowDuplicates { get { return false; } }
		protected override AppointmentStatusItem GetIdFallbackValue() {
			return Count > 0 ? this[0] : new AppointmentStatusItem();
		}
		public AppointmentStatusItem GetByType(AppointmentStatusType type) {
			foreach(AppointmentStatusItem item in this)
				if(item.Type == type)
					return item;
			return GetIdFallbackValue();
		}
	}
}
