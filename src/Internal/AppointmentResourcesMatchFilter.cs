/*
 * Appointment filters. The first passes appointments whose resource ids intersect the configured
 * Resources; the second passes every appointment.
 */
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.Xpf.Scheduling.Internal {
	#region AppointmentResourcesMatchFilter
	class AppointmentResourcesMatchFilter : IAppointmentFilter {
		public IEnumerable<ResourceItem> Resources { get; set; }
		public bool ResourceSharing { get; set; }
		public bool Calculate(AppointmentItem apt) {
			IEnumerable resIds;
			// With resource sharing, all of the appointment's resource ids are compared. Without
			// it, only its single ResourceId is compared, wrapped in a one-element array.
			if (ResourceSharing)
				resIds = apt.ResourceIds;
			else
				resIds = new object[] { apt.ResourceId };
			return ResourceItemCollection.InternalAreResourceIdsCollectionsIntersect(resIds, Resources);
		}
	}
	class EmptyAppointmentFilter : IAppointmentFilter {
		public bool Calculate(AppointmentItem appointment) {
			return true;
		}
	}
	#endregion
}
