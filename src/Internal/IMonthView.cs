/*
 * Extends IViewBase for a month view. It adds a settable view interval and options for stretching
 * and work days only. It also covers a work-day test, start updates on scroll, extending the
 * boundary to a date, switching to a date and resource, and the group type.
 */
using System;
using DevExpress.Mvvm;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Internal {
	public interface IMonthView : IViewBase {
		DateTimeRange ViewInterval { get; set; }
		bool StretchAppointments { get; }
		bool ShowWorkDaysOnly { get; }
		bool IsWorkDay(DateTime dateTime);
		void UpdateStartOnScroll(DateTime start);
		void ExtentBoundary(DateTime date);
		void SwitchTo(DateTime date, ResourceItem resource);
		SchedulerGroupType GetGroupType();
	}
}
