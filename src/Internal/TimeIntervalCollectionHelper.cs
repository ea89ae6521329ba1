/*
 * Expands each interval into the start time of every day it covers, collected in an observable
 * list.
 */
using System;
using System.Collections.ObjectModel;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Internal {
	internal static class TimeIntervalCollectionHelper {
		internal static ObservableCollection<DateTime> ToDateTimeCollection(this TimeIntervalCollection intervals) {
			ObservableCollection<DateTime> dates = new ObservableCollection<DateTime>();
			foreach (TimeInterval timeInterval in intervals) {
				DateTime time = timeInterval.Start;
				dates.Add(time);
				// Steps one day at a time until a step reaches the interval end, and stops at the
				// last day of DateTime before AddDays would overflow. For example, the 1st 00:00
				// to the 3rd 00:00 gives the 1st and the 2nd.
				while (time.Date != DateTime.MaxValue.Date) {
					time = time.AddDays(1);
					if (time >= timeInterval.End)
						break;
					dates.Add(time);
				}
			}
			return dates;
		}
	}
}
