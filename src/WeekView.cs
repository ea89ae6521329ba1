/*
 * Defines the week and work-week day views. Each supplies its own limit-interval calculator,
 * builds its visible intervals from a date, and moves the scheduler start forward or back.
 * WeekView shows one seven-day interval from the UI week start. WorkWeekView shows one day-long
 * interval per selected work day of that week.
 */
using System;
using System.Windows;
using System.Windows.Markup;
using DevExpress.Xpf.Editors;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Editors.DateNavigator;
using System.ComponentModel.DataAnnotations;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler.Native;
using System.Windows.Controls;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraScheduler.Internal;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Scheduling.Native;
using DevExpress.Mvvm.UI.Native;


namespace DevExpress.Xpf.Scheduling {
	public class WeekView : DayViewBase {
		static WeekView() {
			DependencyPropertyRegistrator<WeekView>
				.New()
					.OverrideDefaultStyleKey();
			}
		#region ApplyVisibleIntervals
		internal override ILimitIntervalCalculator CreateLimitIntervalCalculator() {
			return new WeekLimitIntervalCalculator(this);
		}
		#endregion
		public override void NavigateForward() {
			// Steps by the whole days of the visible duration and drops the time of day; a
			// seven-day interval moves seven days.
			DateTime visibleDate = Scheduler.Start.Add(TimeSpan.FromDays(Scheduler.InnerVisibleIntervals.Interval.InnerDuration.Days)).Date;
			Scheduler.ShiftStartAndCellSelection(visibleDate);
		}
		public override void NavigateBackward() {
			DateTime visibleDate = Scheduler.Start.Add(-TimeSpan.FromDays(Scheduler.InnerVisibleIntervals.Interval.InnerDuration.Days)).Date;
			Scheduler.ShiftStartAndCellSelection(visibleDate);
		}
		protected internal override TimeIntervalCollection CalculateVisibleInterval(DateTime date) {
			DayIntervalCollection intervals = new DayIntervalCollection();
			DateTime weekStart = DateTimeHelper.GetStartOfWeekUI(date, Scheduler.FirstDayOfWeek);
			// Near DateTime.MaxValue the week start moves back one week, so adding WeekSpan cannot
			// overflow.
			if (DateTime.MaxValue - weekStart < DateTimeHelper.WeekSpan)
				weekStart -= DateTimeHelper.WeekSpan;
			intervals.Add(new TimeInterval(weekStart, DateTimeHelper.WeekSpan));
			return intervals;
		}
	}
	public class WorkWeekView : DayViewBase {
		static WorkWeekView() {
			DependencyPropertyRegistrator<WorkWeekView>
				.New()
					.OverrideDefaultStyleKey();
			}
		public override void NavigateForward() {
			// Always moves seven days, however many work days are shown, and unlike WeekView keeps
			// the time of day.
			DateTime visibleDate = Scheduler.Start.Add(TimeSpan.FromDays(7));
			Scheduler.ShiftStartAndCellSelection(visibleDate);
		}
		public override void NavigateBackward() {
			DateTime visibleDate = Scheduler.Start.Add(-TimeSpan.FromDays(7));
			Scheduler.ShiftStartAndCellSelection(visibleDate);
		}
		#region ApplyVisibleIntervals
		internal override ILimitIntervalCalculator CreateLimitIntervalCalculator() {
			return new WorkWeekLimitIntervalCalculator(this);
		}
		#endregion
		protected internal override TimeIntervalCollection CalculateVisibleInterval(DateTime date) {
			DayIntervalCollection intervals = new DayIntervalCollection();
			DateTime weekStart = DateTimeHelper.GetStartOfWeekUI(date, Scheduler.FirstDayOfWeek);
			if (DateTime.MaxValue - weekStart < DateTimeHelper.WeekSpan)
				weekStart -= DateTimeHelper.WeekSpan;
			DateTime dateIterator = weekStart;
			for (int i = 0; i < 7; i++) {
				WeekDays dayOfWeek = DateTimeHelper.ToWeekDays(dateIterator.DayOfWeek);
				// A day is added only when all bits of its flag are set in WorkDays.
				if ((this.WorkDays & dayOfWeek) == dayOfWeek)
					intervals.Add(new TimeInterval(dateIterator, DateTimeHelper.DaySpan));
				dateIterator = dateIterator.AddDays(1);
			}
			// If WorkDays selects no day of the week, the full week is shown instead, so the view
			// is never empty.
			if (intervals.Count <= 0)
				intervals.Add(new TimeInterval(weekStart, DateTimeHelper.WeekSpan));
			return intervals;
		}
	}
}
