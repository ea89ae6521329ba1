/*
 * Event data holding the scheduler's new visible ranges, plus those ranges expanded once at
 * construction into a list of days. Each range adds its start day and every later day before its
 * end day.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
using Range = DevExpress.Mvvm.DateTimeRange;

namespace DevExpress.Xpf.Scheduling {
	public class VisibleIntervalsChangedEventArgs : EventArgs {
		readonly IEnumerable<Range> visibleIntervals;
		readonly IEnumerable<DateTime> visibleDates;
		protected VisibleIntervalsChangedEventArgs() {
		}
		public VisibleIntervalsChangedEventArgs(IEnumerable<Range> visibleIntervals) {
			if (visibleIntervals == null)
				Exceptions.ThrowArgumentException("visibleIntervals", visibleIntervals);
			this.visibleIntervals = visibleIntervals;
			visibleDates = ConvertToDateTimeCollection(visibleIntervals);
		}
		public IEnumerable<Range> VisibleIntervals { get { return visibleIntervals; } }
		public IEnumerable<DateTime> VisibleDates { get { return visibleDates; } }

		ObservableCollection<DateTime> ConvertToDateTimeCollection(IEnumerable<Range> dateTimeRanges) {
			var result = new ObservableCollection<DateTime>();
			foreach (var range in dateTimeRanges) {
				DateTime start = range.Start.Date;
				result.Add(start);
				// Mon 9:00 to Wed 10:00 yields Mon and Tue. A range ending on its start day still
				// yields that one day. The loop stops at DateTime.MaxValue's date so AddDays
				// cannot overflow.
				while (true) {
					if(start.Date == DateTime.MaxValue.Date) break;
					start = start.AddDays(1);
					if(start >= range.End.Date) break;
					result.Add(start);
				}
			}
			return result;
		}
	}
}
