/*
 * Forwards date navigator callbacks into the style settings. A selection change syncs the
 * scheduler with the selected dates, and a visible range change is passed on only while the month
 * calendar is shown. View changes, moves and scrolls are ignored.
 */
using System;
using System.Collections.Generic;
using DevExpress.Utils;
using DevExpress.Xpf.Editors.DateNavigator;

namespace DevExpress.Xpf.Scheduling.Internal {
	public class SchedulerNavigationCallbackService : INavigationCallbackService {
		SchedulerDateNavigatorStyleSettings styleSettings;
		public SchedulerNavigationCallbackService(SchedulerDateNavigatorStyleSettings styleSettings) {
			Guard.ArgumentNotNull(styleSettings, "styleSettings");
			this.styleSettings = styleSettings;
		}
		SchedulerDateNavigatorStyleSettings StyleSettings { get { return styleSettings; } }
		public void ChangeView(DateNavigatorCalendarView state) { }
		public void Move(DateTime dateTime) { }
		public void Scroll(TimeSpan offset) { }
		public void Select(IList<DateTime> selectedDates) {
			StyleSettings.SyncSchedulerWithNavigator(selectedDates);
		}
		public void VisibleDateRangeChanged(bool isScrolling) {
			// Year and decade calendars show no days, so they have no range to sync or mark.
			if(StyleSettings.DateNavigator.CalendarView != DateNavigatorCalendarView.Month) return;
			StyleSettings.NavigatorVisibleDateRangeChanged(isScrolling);
		}
	}
}
