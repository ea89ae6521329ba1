/*
 * Pairs a time interval with a resource; the parameterless constructor leaves both properties
 * unset.
 */
using DevExpress.Mvvm;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Internal {
	internal class DateTimeRangeResource {
		public DateTimeRangeResource() { }
		public DateTimeRangeResource(DateTimeRange interval, ResourceItem resource) {
			Interval = interval;
			Resource = resource;
		}
		public DateTimeRange Interval { get; set; }
		public ResourceItem Resource { get; set; }
	}
}
