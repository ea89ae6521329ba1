// Stand-in for the scheduling core's NotificationTimeInterval: the widest interval the scheduler supports.
using System;

namespace DevExpress.XtraScheduler.Internal {
	public static class NotificationTimeInterval {
		public static TimeInterval FullRange { get { return new TimeInterval(DateTime.MinValue, DateTime.MaxValue); } }
	}
}
