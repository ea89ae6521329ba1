// Stand-in for the scheduling core's WeekDays flags: a set of days of the week.
using System;

namespace DevExpress.XtraScheduler {
	[Flags]
	public enum WeekDays {
		Sunday = 1,
		Monday = 2,
		Tuesday = 4,
		Wednesday = 8,
		Thursday = 16,
		Friday = 32,
		Saturday = 64,
		WorkDays = Monday | Tuesday | Wednesday | Thursday | Friday
	}
}
