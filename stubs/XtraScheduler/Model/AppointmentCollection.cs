// Stand-in for the scheduling core's appointment collection helper that gives the span of a recurring series.
using System;
using System.Collections.Generic;
using DevExpress.XtraScheduler.Native;
namespace DevExpress.XtraScheduler {
	public static class AppointmentCollection {
		public static TimeInterval CalcPatternInterval(Appointment pattern) {
			IRecurrenceInfo info = pattern.RecurrenceInfo;
			if(info == null)
				return new TimeInterval(pattern.Start, pattern.End);
			if(info.Range == RecurrenceRange.NoEndDate)
				return new TimeInterval(info.Start, DateTime.MaxValue);
			TimeSpan duration = pattern.End - pattern.Start;
			List<int> indexes = OccurrenceCalculator.FindOccurrenceIndexes(info, duration, new TimeInterval(info.Start, DateTime.MaxValue));
			if(indexes.Count == 0)
				return new TimeInterval(info.Start, info.Start);
			return new TimeInterval(info.Start, OccurrenceCalculator.GetOccurrenceStart(info, indexes[indexes.Count - 1]) + duration);
		}
	}
}
