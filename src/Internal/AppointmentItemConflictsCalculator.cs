/*
 * Adapts AppointmentConflictsCalculator to AppointmentItem. The constructor casts each item to
 * Appointment into one collection, and CalculateConflicts casts each result back into a new list.
 * IsIntersecting simply forwards the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
using System.Collections;

namespace DevExpress.Xpf.Scheduling.Internal {
	public class AppointmentItemConflictsCalculator {
		readonly AppointmentConflictsCalculator calculator;
		static List<AppointmentItem> Convert(AppointmentBaseCollection collection) {
			var result = new List<AppointmentItem>();
			result.AddRange(collection.Select(apt => (AppointmentItem)apt));
			return result;
		}
		public AppointmentItemConflictsCalculator(IList<AppointmentItem> appointments) {
			if (appointments == null)
				Exceptions.ThrowArgumentException("appointments", appointments);
			var appointmentsCollection = new AppointmentBaseCollection();
			// The appointments are copied into a new collection once. Items added to the source
			// list later are not seen by the calculator.
			appointmentsCollection.AddRange(appointments.Select(apt => (Appointment)apt).ToList());
			calculator = new AppointmentConflictsCalculator(appointmentsCollection);
		}
		public virtual List<AppointmentItem> CalculateConflicts(AppointmentItem appointment, TimeInterval interval) {
			return Convert(calculator.CalculateConflicts(appointment, interval));
		}
		internal bool IsIntersecting(TimeInterval interval, ResourceItem resource) {
			return calculator.IsIntersecting(interval, resource);
		}
	}
}
