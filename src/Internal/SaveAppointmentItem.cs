/*
 * Holds an appointment so that it can be found again after the item is disposed. It remembers the
 * appointment's id, or for an occurrence, its pattern's id and its recurrence index.
 */
using DevExpress.Xpf.Scheduling.Internal;
using System.Linq;

namespace DevExpress.Xpf.Scheduling.Internal {
	public class SaveAppointmentItem {
		readonly AppointmentItem appointment;
		readonly SchedulerControl scheduler;
		readonly object id;
		int occurrenceIndex = -1;
		public SaveAppointmentItem(AppointmentItem appointment, SchedulerControl scheduler) {
			this.appointment = appointment;
			id = appointment.Id;
			if (appointment.IsOccurrence) {
				occurrenceIndex = appointment.RecurrenceIndex;
				id = appointment.RecurrencePattern.Id;
			}
			this.scheduler = scheduler;
		}
		public AppointmentItem Appointment {
			get {
				// When the held item or its pattern is disposed and an id was saved, the
				// scheduler's current appointments are searched by that id. For an occurrence, the
				// found pattern is asked for the saved index. No match gives null.
				if (id != null && (appointment.IsDisposed || (appointment.RecurrencePattern != null && appointment.RecurrencePattern.IsDisposed))) {
					var aptList = scheduler.AppointmentItems.ToList();
					AppointmentItem aptObj = aptList.Find(apt => object.Equals(apt.Id, id));
					if (aptObj == null)
						return null;
					if (occurrenceIndex >= 0)
						return aptObj.GetOccurrence(occurrenceIndex);
					return aptObj;
				}
				return appointment;
			}
		}
	}
}
