// Stand-in for the scheduling core's store of the occurrence objects made from recurrence patterns, kept by series id and occurrence index.
using System.Collections.Generic;
namespace DevExpress.XtraScheduler {
	public class OccurrenceCache {
		readonly Dictionary<object, Dictionary<int, Appointment>> occurrences = new Dictionary<object, Dictionary<int, Appointment>>();
		public Appointment GetOccurrence(object patternId, int recurrenceIndex) {
			Dictionary<int, Appointment> series;
			Appointment occurrence;
			if(patternId == null || !occurrences.TryGetValue(patternId, out series) || !series.TryGetValue(recurrenceIndex, out occurrence))
				return null;
			return occurrence;
		}
		public Appointment GetOccurrence(Appointment pattern, int recurrenceIndex) {
			object patternId = pattern.RecurrenceInfo.Id;
			Appointment occurrence = GetOccurrence(patternId, recurrenceIndex);
			if(occurrence != null && occurrence.RecurrencePattern == pattern)
				return occurrence;
			occurrence = pattern.CreateOccurrence(recurrenceIndex);
			Dictionary<int, Appointment> series;
			if(!occurrences.TryGetValue(patternId, out series))
				occurrences[patternId] = series = new Dictionary<int, Appointment>();
			series[recurrenceIndex] = occurrence;
			return occurrence;
		}
		public void RemoveOccurrence(object patternId, int recurrenceIndex) {
			Dictionary<int, Appointment> series;
			if(patternId == null || !occurrences.TryGetValue(patternId, out series))
				return;
			series.Remove(recurrenceIndex);
			if(series.Count == 0)
				occurrences.Remove(patternId);
		}
	}
}
