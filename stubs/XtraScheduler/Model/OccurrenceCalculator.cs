// Stand-in for the scheduling core's calculator of the occurrences of a recurrence rule.
using System;
using System.Collections.Generic;
namespace DevExpress.XtraScheduler.Native {
	public static class OccurrenceCalculator {
		public static List<int> FindOccurrenceIndexes(IRecurrenceInfo info, TimeSpan duration, TimeInterval interval) {
			List<int> result = new List<int>();
			int index = 0;
			foreach(DateTime start in EnumerateStarts(info, interval.End)) {
				if(Intersects(start, start + duration, interval.Start, interval.End))
					result.Add(index);
				index++;
			}
			return result;
		}
		public static DateTime GetOccurrenceStart(IRecurrenceInfo info, int recurrenceIndex) {
			int index = 0;
			foreach(DateTime start in EnumerateStarts(info, DateTime.MaxValue)) {
				if(index == recurrenceIndex)
					return start;
				index++;
			}
			throw new ArgumentOutOfRangeException("recurrenceIndex");
		}
		internal static DateTime? FindStartAfter(IRecurrenceInfo info, DateTime after) {
			foreach(DateTime start in EnumerateStarts(info, DateTime.MaxValue))
				if(start > after)
					return start;
			return null;
		}
		internal static DateTime? FindLastStartUntil(IRecurrenceInfo info, DateTime until) {
			DateTime? result = null;
			foreach(DateTime start in EnumerateStarts(info, until))
				result = start;
			return result;
		}
		internal static bool Intersects(DateTime start, DateTime end, DateTime intervalStart, DateTime intervalEnd) {
			if(start == end)
				return start >= intervalStart && start < intervalEnd;
			return start < intervalEnd && end > intervalStart;
		}
		static IEnumerable<DateTime> EnumerateStarts(IRecurrenceInfo info, DateTime until) {
			int count = 0;
			foreach(DateTime start in EnumerateCandidates(info, until)) {
				if(start > until)
					yield break;
				if(info.Range == RecurrenceRange.OccurrenceCount && count >= info.OccurrenceCount)
					yield break;
				if(info.Range == RecurrenceRange.EndByDate && start.Date > info.End.Date)
					yield break;
				count++;
				yield return start;
			}
		}
		static IEnumerable<DateTime> EnumerateCandidates(IRecurrenceInfo info, DateTime until) {
			DateTime first = info.Start;
			int step = Math.Max(1, info.Periodicity);
			for(long k = 0; ; k += step) {
				DateTime? period = AddPeriods(info, first, k);
				if(period == null || period.Value > until)
					yield break;
				foreach(DateTime start in StartsInPeriod(info, period.Value))
					if(start >= first)
						yield return start;
			}
		}
		static DateTime? AddPeriods(IRecurrenceInfo info, DateTime first, long k) {
			try {
				switch(info.Type) {
					case RecurrenceType.Minutely:
						return first.AddMinutes(k);
					case RecurrenceType.Hourly:
						return first.AddHours(k);
					case RecurrenceType.Weekly:
						return first.Date.AddDays(-(int)first.DayOfWeek).AddDays(7 * k);
					case RecurrenceType.Monthly:
						return new DateTime(first.Year, first.Month, 1).AddMonths(checked((int)k));
					case RecurrenceType.Yearly:
						return new DateTime(first.Year, 1, 1).AddYears(checked((int)k));
					default:
						return first.Date.AddDays(k);
				}
			} catch(ArgumentOutOfRangeException) {
				return null;
			} catch(OverflowException) {
				return null;
			}
		}
		static IEnumerable<DateTime> StartsInPeriod(IRecurrenceInfo info, DateTime period) {
			TimeSpan time = info.Start.TimeOfDay;
			switch(info.Type) {
				case RecurrenceType.Minutely:
				case RecurrenceType.Hourly:
					yield return period;
					break;
				case RecurrenceType.Weekly:
					WeekDays days = info.WeekDays;
					if(DateTimeHelper.ToDayOfWeeks(days).Length == 0)
						days = info.Start.DayOfWeek.ToWeekDays();
					for(int i = 0; i < 7; i++)
						if(Contains(days, period.AddDays(i).DayOfWeek))
							yield return period.AddDays(i) + time;
					break;
				case RecurrenceType.Monthly:
					DateTime? dayInMonth = DayInMonth(info, period);
					if(dayInMonth != null)
						yield return dayInMonth.Value + time;
					break;
				case RecurrenceType.Yearly:
					int month = info.Month >= 1 && info.Month <= 12 ? info.Month : info.Start.Month;
					DateTime? dayInYear = DayInMonth(info, new DateTime(period.Year, month, 1));
					if(dayInYear != null)
						yield return dayInYear.Value + time;
					break;
				default:
					yield return period + time;
					break;
			}
		}
		static DateTime? DayInMonth(IRecurrenceInfo info, DateTime monthStart) {
			int daysInMonth = DateTime.DaysInMonth(monthStart.Year, monthStart.Month);
			if(info.WeekOfMonth == WeekOfMonth.None)
				return monthStart.AddDays(Math.Min(Math.Max(1, info.DayNumber), daysInMonth) - 1);
			List<DateTime> matching = new List<DateTime>();
			for(int i = 0; i < daysInMonth; i++)
				if(Contains(info.WeekDays, monthStart.AddDays(i).DayOfWeek))
					matching.Add(monthStart.AddDays(i));
			if(matching.Count == 0)
				return null;
			if(info.WeekOfMonth == WeekOfMonth.Last)
				return matching[matching.Count - 1];
			int n = (int)info.WeekOfMonth - (int)WeekOfMonth.First;
			return n < matching.Count ? matching[n] : (DateTime?)null;
		}
		static bool Contains(WeekDays days, DayOfWeek day) {
			return (days & day.ToWeekDays()) != 0;
		}
	}
}
