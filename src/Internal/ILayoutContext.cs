/*
 * Supplies the appointments for an interval and resource, with a refresh of the
 * visible-appointments cache and a full clear.
 */
using System.Collections.Generic;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Internal {
	public interface ILayoutContext {
		IList<AppointmentItem> GetAppointments(TimeInterval interval, ResourceItem resource);
		void UpdateVisibleAppointmentsCache();
		void Clear();
	}
}
