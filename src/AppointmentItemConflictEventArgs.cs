/*
 * Carries the data for an appointment conflict: the appointment, a required clone, and a list of
 * conflicting items copied once at construction. Interval starts empty and is filled in internally
 * through SetInterval. RemoveConflictsWithDifferentResource prunes whatever list it is given, in
 * place.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Internal.Implementations;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Xpf.Scheduling {
	public class AppointmentItemConflictEventArgs : AppointmentItemEventArgs {
		readonly AppointmentItem clone;
		readonly IList<AppointmentItem> conflicts;
		TimeInterval interval = TimeInterval.Empty;
		public AppointmentItemConflictEventArgs(AppointmentItem apt, AppointmentItem clone, IEnumerable<AppointmentItem> conflicts)
			: base(apt) {
			if (clone == null)
				Exceptions.ThrowArgumentException("clone", clone);
			if (conflicts == null)
				Exceptions.ThrowArgumentException("conflicts", conflicts);
			// ToList copies the sequence, so later changes to the caller's source do not reach
			// Conflicts.
			this.clone = clone; this.conflicts = conflicts.ToList();
		}
		public AppointmentItem AppointmentClone { get { return clone; } }
		public TimeInterval Interval { get { return interval; } }
		public IList<AppointmentItem> Conflicts { get { return conflicts; } }
		internal void SetInterval(TimeInterval val) { interval = val.Clone(false); }
		public void RemoveConflictsWithDifferentResource(IList<AppointmentItem> conflicts, object resourceId) {
			// The loop runs backwards so that RemoveAt does not shift indexes still to be visited.
			// It changes the list argument, not necessarily Conflicts.
			for (int i = conflicts.Count - 1; i >= 0; i--) {
				if (!ResourceBase.InternalMatchIdToResourceIdCollection(conflicts[i].ResourceIds, resourceId))
					conflicts.RemoveAt(i);
			}
		}
	}
}
