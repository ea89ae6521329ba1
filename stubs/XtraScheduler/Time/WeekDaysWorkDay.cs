// Stand-in for the scheduling core's work-day rule that takes the days of a WeekDays set as work days.
using System;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Schedule {
	public enum DateCheckResult {
		Holiday,
		Workday
	}
	public class WeekDaysWorkDay {
		readonly WeekDays weekDays;
		public WeekDaysWorkDay(WeekDays weekDays) {
			this.weekDays = weekDays;
		}
		public DateCheckResult CheckDate(DateTime date) {
			return (weekDays & date.DayOfWeek.ToWeekDays()) != 0 ? DateCheckResult.Workday : DateCheckResult.Holiday;
		}
	}
}
