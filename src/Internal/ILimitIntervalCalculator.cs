/*
 * Coerces a start date and a selected interval, checks a selected range, and builds selected
 * ranges for today or from a new start.
 */
using System;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling.Internal {
	public interface ILimitIntervalCalculator {
		DateTime CoerceStart(DateTime start);
		DateTimeRange CreateTodaySelectedRange();
		DateTimeRange CreateShiftedSelectedRange(DateTime start);
		bool CheckValidSelectedRange(DateTimeRange selectedRange);
		DateTimeRange CoerceSelectedInterval(DateTimeRange interval);
	}
}
