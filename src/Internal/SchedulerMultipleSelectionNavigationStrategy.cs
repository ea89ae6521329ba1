/*
 * Navigation service for a DateNavigator. Move sets the display date and forwards the move to a
 * callback service. Select passes the dates to an editing service. Both services come from the
 * navigator's StyleSettings, and only when those are SchedulerDateNavigatorStyleSettings.
 */
using System;
using System.Collections.Generic;
using DevExpress.Utils;
using DevExpress.Xpf.Editors.DateNavigator;

namespace DevExpress.Xpf.Scheduling.Internal {
	public class SchedulerMultipleSelectionNavigationStrategy : INavigationService {
		readonly DateNavigator navigator;
		public SchedulerMultipleSelectionNavigationStrategy(DateNavigator navigator) {
			Guard.ArgumentNotNull(navigator, "navigator");
			this.navigator = navigator;
		}
		SchedulerDateNavigatorStyleSettings StyleSettings { get { return navigator.StyleSettings as SchedulerDateNavigatorStyleSettings; } }
		T GetService<T>() where T : class {
			// With any other StyleSettings, or none, no service is found: Move only sets
			// DisplayDate and Select does nothing.
			return StyleSettings != null ? StyleSettings.GetService<T>() : null;
		}
		public void Move(DateTime date) {
			navigator.DisplayDate = date;
			INavigationCallbackService callback = GetService<INavigationCallbackService>();
			if(callback != null)
				callback.Move(date);
		}
		public void Select(IList<DateTime> dates, bool validate) {
			IValueEditingService editing = GetService<IValueEditingService>();
			if(editing != null && dates != null)
				editing.SetSelectedDates(dates, validate);
		}
	}
}
