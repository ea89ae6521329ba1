// Stand-in for the scheduling core's record of one recurring series: its pattern and its changed and deleted occurrences.
using System.Collections.Generic;
using DevExpress.XtraScheduler.Native;
namespace DevExpress.XtraScheduler.Data {
	public class RecurrentAppointmentInfo {
		readonly Dictionary<int, Appointment> exceptions = new Dictionary<int, Appointment>();
		public Appointment Pattern { get; set; }
		public void AddException(Appointment exception) {
			exceptions[exception.RecurrenceIndex] = exception;
		}
		public AppointmentBaseCollection GetOccurrences(TimeInterval interval, OccurrenceCache cache) {
			AppointmentBaseCollection result = new AppointmentBaseCollection();
			foreach(Appointment exception in exceptions.Values)
				if(exception.Type == AppointmentType.ChangedOccurrence && OccurrenceCalculator.Intersects(exception.Start, exception.End, interval.Start, interval.End))
					result.Add(exception);
			if(Pattern == null || Pattern.RecurrenceInfo == null)
				return result;
			foreach(int index in OccurrenceCalculator.FindOccurrenceIndexes(Pattern.RecurrenceInfo, Pattern.End - Pattern.Start, interval)) {
				if(exceptions.ContainsKey(index))
					continue;
				result.Add(cache != null ? cache.GetOccurrence(Pattern, index) : Pattern.CreateOccurrence(index));
			}
			return result;
		}
	}
}
