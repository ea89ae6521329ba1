/*
 * Finds, for each visible resource, the nearest appointment before and after the visible range for
 * the navigation buttons, and decides whether the buttons show. Create fixes the range once; for
 * timeline views it takes the edges from the neighbouring scale ranges. Calculate searches the
 * scheduler's appointment tree within AppointmentSearchInterval of each edge, clipped to
 * LimitInterval. It then pairs the results with every visible resource.
 */
using System;
using System.Collections.Generic;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Native;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Xpf.Scheduling.Internal {
	public class WpfNavigationButtonCalculator {
		SchedulerControl scheduler;
		DateTime visibleStart;
		DateTime visibleEnd;
		public static WpfNavigationButtonCalculator Create(SchedulerControl scheduler) {
			TimeIntervalCollection visibleIntervals = scheduler.InnerVisibleIntervals;
			ITimelineView timeLine = scheduler.ActiveView as ITimelineView;
			DateTime visibleStart = visibleIntervals.Start;
			DateTime visibleEnd = visibleIntervals.End;
			if(timeLine != null) {
				DateTimeRange newValue;
				// For a timeline, the start becomes the end of the scale range before the visible
				// start, and the end becomes the start of the range after the visible end.
				newValue = timeLine.ScaleController.GetPrevTimeRange(scheduler.InnerVisibleIntervals.Start);
				visibleStart = newValue.End;
				visibleEnd = timeLine.ScaleController.GetNextTimeRange(scheduler.InnerVisibleIntervals.End).Start;
			}
			return new WpfNavigationButtonCalculator(scheduler, visibleStart, visibleEnd);
		}
		WpfNavigationButtonCalculator(SchedulerControl scheduler, DateTime visibleStart, DateTime visibleEnd) {
			this.scheduler = scheduler;
			this.visibleStart = visibleStart;
			this.visibleEnd = visibleEnd;
		}
		public List<NavigationButtonViewInfo> Calculate() {
			List<NavigationButtonViewInfo> buttons = new List<NavigationButtonViewInfo>();
			// Either lookup returns null when its search window is empty; ObtainAppointment then
			// gives null for every resource.
			Dictionary<ResourceItem, AppointmentItem> prevAppointments = TryGetNearestEarlierThanEndVisibleAppointments();
			Dictionary<ResourceItem, AppointmentItem> nextAppointments = TryGetNearestLaterThanStartVisibleAppointments();
			foreach(var resource in scheduler.InnerVisibleResources) {
				NavigationButtonViewInfo button = new NavigationButtonViewInfo();
				button.Resource = resource;
				button.PreviousAppointment = ObtainAppointment(prevAppointments, resource);
				button.NextAppointment = ObtainAppointment(nextAppointments, resource);
				buttons.Add(button);
			}
			return buttons;
		}
		AppointmentItem ObtainAppointment(Dictionary<ResourceItem, AppointmentItem> dictionary, ResourceItem resource) {
			if(dictionary == null)
				return null;
			AppointmentItem result;
			return dictionary.TryGetValue(resource, out result) ? result : null;
		}
		public Dictionary<ResourceItem, bool> CalculateVisibility() {
			Dictionary<ResourceItem, bool> visibility = new Dictionary<ResourceItem, bool>();
			// With no active view the setting falls back to Never, so every resource maps to
			// false. Auto is therefore only reached when a view exists.
			NavigationButtonVisibility visibilitySetting = scheduler.ActiveView == null ? NavigationButtonVisibility.Never : scheduler.ActiveView.NavigationButtonsVisibility;
			switch(visibilitySetting) {
				case NavigationButtonVisibility.Always:
					foreach(ResourceItem resource in scheduler.InnerVisibleResources)
						visibility.Add(resource, true);
					break;
				case NavigationButtonVisibility.Never:
					foreach(ResourceItem resource in scheduler.InnerVisibleResources)
						visibility.Add(resource, false);
					break;
				case NavigationButtonVisibility.Auto:
					foreach(ResourceItem resource in scheduler.InnerVisibleResources)
						visibility.Add(resource, scheduler.ActiveView.LayoutContext.GetAppointmentsByResourceCountApproximately(resource) == 0);
					break;
			}
			return visibility;
		}
		public Dictionary<ResourceItem, AppointmentItem> TryGetNearestEarlierThanEndVisibleAppointments() {
			// The window reaches back AppointmentSearchInterval from the visible start and is cut
			// at LimitInterval.Start. Example: visible start day 10, interval 5 days, limit from
			// day 8 gives a window from day 8 to day 10. If the limit begins after the visible
			// start, no search is made.
			DateTime start = DateTimeHelper.SubTimeSpanWithoutOverfull(visibleStart, scheduler.AppointmentSearchInterval);
			DateTime begin = scheduler.LimitInterval.Start;
			DateTime actualStart = start > begin ? start : begin;
			if(actualStart > visibleStart)
				return null;
			return scheduler.AppointmentItemManager.Tree.GetNearestEarlierThanEndAppointments(new TimeInterval(actualStart, visibleStart), scheduler.InnerVisibleResources);
		}
		public Dictionary<ResourceItem, AppointmentItem> TryGetNearestLaterThanStartVisibleAppointments() {
			// This mirrors the earlier search: the window runs forward from the visible end and is
			// cut at LimitInterval.End. It returns null when the limit ends before the visible
			// end.
			DateTime end = DateTimeHelper.AddTimeSpanWithoutOverfull(visibleEnd, scheduler.AppointmentSearchInterval);
			DateTime finish = scheduler.LimitInterval.End;
			DateTime actualEnd = end < finish ? end : finish;
			if(visibleEnd > actualEnd)
				return null;
			return scheduler.AppointmentItemManager.Tree.GetNearestLaterThanStartAppointments(new TimeInterval(visibleEnd, actualEnd), scheduler.InnerVisibleResources);
		}
	}
	/// <summary>
	/// Either appointment stays null when none was found in its search window.
	/// </summary>
	public class NavigationButtonViewInfo {
		public AppointmentItem PreviousAppointment { get; set; }
		public AppointmentItem NextAppointment { get; set; }
		public ResourceItem Resource { get; set; }
	}
}
