/*
 * Event data for an interval and resource. Its WorkTimes list starts with the given work time and
 * can be changed, so handlers can replace ranges or add more.
 */
using System;
using System.Collections.Generic;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling {
	public class CustomWorkTimeEventArgs : EventArgs {
		public CustomWorkTimeEventArgs(DateTimeRange interval, ResourceItem resource, TimeSpanRange workTime) {
			Interval = interval;
			Resource = resource;
			WorkTimes = new List<TimeSpanRange>() { workTime };
		}
		public DateTimeRange Interval { get; private set; }
		public ResourceItem Resource { get; private set; }
		public IList<TimeSpanRange> WorkTimes { get; private set; }
	}
}
