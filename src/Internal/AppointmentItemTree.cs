/*
 * Finds, for each resource, the appointment nearest to an interval's edge: the latest one ending
 * inside it, or the earliest one starting inside it. Both searches scan the whole collection and
 * skip patterns and deleted occurrences.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Internal {
	class AppointmentItemTree {
		readonly AppointmentItemCollection items;
		public AppointmentItemTree(AppointmentItemCollection items) {
			this.items = items;
		}
		public Dictionary<ResourceItem, AppointmentItem> GetNearestEarlierThanEndAppointments(TimeInterval interval, IEnumerable<ResourceItem> resources) {
			// Ends in (start, end]: an appointment ending exactly at the interval start does not
			// count, but one ending at its end does; the latest end wins.
			return FindNearest(resources, apt => apt.End > interval.Start && apt.End <= interval.End, (apt, best) => apt.End > best.End);
		}
		public Dictionary<ResourceItem, AppointmentItem> GetNearestLaterThanStartAppointments(TimeInterval interval, IEnumerable<ResourceItem> resources) {
			// Starts in [start, end); among the matches, the earliest start wins.
			return FindNearest(resources, apt => apt.Start >= interval.Start && apt.Start < interval.End, (apt, best) => apt.Start < best.Start);
		}
		Dictionary<ResourceItem, AppointmentItem> FindNearest(IEnumerable<ResourceItem> resources, Func<AppointmentItem, bool> fits, Func<AppointmentItem, AppointmentItem, bool> isNearer) {
			Dictionary<ResourceItem, AppointmentItem> result = new Dictionary<ResourceItem, AppointmentItem>();
			foreach(AppointmentItem apt in items) {
				if(apt.Type == AppointmentType.Pattern || apt.Type == AppointmentType.DeletedOccurrence || !fits(apt))
					continue;
				foreach(ResourceItem resource in resources) {
					// An appointment shared by several resources can be the result for each of
					// them.
					if(!ResourceItemCollection.InternalMatchIdToResourceIdCollection(apt.ResourceIds, resource.Id))
						continue;
					AppointmentItem best;
					// Only a strictly nearer item replaces the current best, so on a tie the item
					// found first stays.
					if(!result.TryGetValue(resource, out best) || isNearer(apt, best))
						result[resource] = apt;
				}
			}
			return result;
		}
	}
}
