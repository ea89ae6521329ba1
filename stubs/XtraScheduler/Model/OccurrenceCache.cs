// Stand-in for the scheduling core's store of the occurrence objects made from recurrence patterns, kept by series id and occurrence index.
using System.Collections.Generic;
using DevExpress.XtraScheduler.Internal;
namespace DevExpress.XtraScheduler {
	public class OccurrenceCache {
		readonly Dictionary<object, Dictionary<int, Appointment>> occurrences = new Dictionary<object, Dictionary<int, Appointment>>();
		public Appointment GetOccurrence(object patternId, int recurrenceIndex) {
			Dictionary<int, Appointment> series = patternId == null ? null : DictionaryExt.Get(occurrences, patternId);
			return series == null ? null : DictionaryExt.Get(series, recurrenceIndex);
		}
		public Appointment GetOccurrence(Appointment pattern, int recurrenceIndex) {
			object patternId = pattern.RecurrenceInfo.Id;
			Appointment occurrence = GetOccurrence(patternId, recurrenceIndex);
			if(occurrence != null && occurrence.RecurrencePattern == pattern)
				return occurrence;
			occurrence = pattern.CreateOccurrence(recurrenceIndex);
			DictionaryExt.GetOrAdd(occurrences, patternId, () => new Dictionary<int, Appointment>())[recurrenceIndex] = occurrence;
			return occurrence;
		}
		public void RemoveOccurrences(object patternId) {
			if(patternId != null)
				occurrences.Remove(patternId);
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
