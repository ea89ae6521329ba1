// Stand-in for the scheduling core's finder of appointments that overlap a given one in time and share a resource with it.
using System;
using System.Collections.Generic;
using DevExpress.XtraScheduler.Data;
using DevExpress.XtraScheduler.Internal;
namespace DevExpress.XtraScheduler.Native {
	public class AppointmentConflictsCalculator {
		static readonly object[] noResourceIds = { null };
		readonly AppointmentBaseCollection appointments;
		public AppointmentConflictsCalculator(AppointmentBaseCollection appointments) {
			this.appointments = appointments;
		}
		public AppointmentBaseCollection CalculateConflicts(Appointment appointment, TimeInterval interval) {
			List<TimeInterval> own = new List<TimeInterval>();
			if(appointment.Type == AppointmentType.Pattern && appointment.RecurrenceInfo != null) {
				TimeSpan duration = appointment.End - appointment.Start;
				foreach(int index in OccurrenceCalculator.FindOccurrenceIndexes(appointment.RecurrenceInfo, duration, interval)) {
					DateTime start = OccurrenceCalculator.GetOccurrenceStart(appointment.RecurrenceInfo, index);
					own.Add(new TimeInterval(start, start + duration));
				}
			} else
				own.Add(new TimeInterval(appointment.Start, appointment.End));
			AppointmentBaseCollection result = new AppointmentBaseCollection();
			foreach(Appointment candidate in GetAppointments(interval)) {
				if(ReferenceEquals(candidate, appointment) || !ShareResource(candidate.ResourceIds, appointment.ResourceIds))
					continue;
				foreach(TimeInterval ownInterval in own)
					if(candidate.Start < ownInterval.End && ownInterval.Start < candidate.End) {
						result.Add(candidate);
						break;
					}
			}
			return result;
		}
		public bool IsIntersecting(TimeInterval interval, Resource resource) {
			object[] resourceIds = { resource == null ? null : resource.Id };
			foreach(Appointment apt in GetAppointments(interval))
				if(ShareResource(apt.ResourceIds, resourceIds) && apt.Start < interval.End && interval.Start < apt.End)
					return true;
			return false;
		}
		IEnumerable<Appointment> GetAppointments(TimeInterval interval) {
			Dictionary<Appointment, RecurrentAppointmentInfo> series = new Dictionary<Appointment, RecurrentAppointmentInfo>();
			foreach(Appointment apt in appointments) {
				switch(apt.Type) {
					case AppointmentType.Pattern:
						DictionaryExt.GetOrAdd(series, apt, () => new RecurrentAppointmentInfo()).Pattern = apt;
						break;
					case AppointmentType.ChangedOccurrence:
					case AppointmentType.DeletedOccurrence:
						if(apt.RecurrencePattern != null)
							DictionaryExt.GetOrAdd(series, apt.RecurrencePattern, () => new RecurrentAppointmentInfo()).AddException(apt);
						else if(apt.Type == AppointmentType.ChangedOccurrence)
							yield return apt;
						break;
					default:
						yield return apt;
						break;
				}
			}
			foreach(RecurrentAppointmentInfo info in series.Values)
				foreach(Appointment occurrence in info.GetOccurrences(interval, null))
					yield return occurrence;
		}
		static bool ShareResource(IEnumerable<object> first, IEnumerable<object> second) {
			foreach(object a in Ids(first))
				foreach(object b in Ids(second))
					if(Equals(a, b))
						return true;
			return false;
		}
		static IEnumerable<object> Ids(IEnumerable<object> ids) {
			ICollection<object> collection = ids as ICollection<object>;
			return collection == null || collection.Count == 0 ? noResourceIds : ids;
		}
	}
}
