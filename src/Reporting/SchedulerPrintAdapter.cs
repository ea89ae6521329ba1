/*
 * Keeps the time zone for a scheduler: its time zone engine's operation zone, or the local zone
 * when it has no engine, set at construction and on each update.
 */
using System;

namespace DevExpress.Xpf.Scheduling.Reporting {
	public class SchedulerPrintAdapter {
		readonly SchedulerControl scheduler;
		internal SchedulerPrintAdapter(SchedulerControl scheduler) {
			this.scheduler = scheduler;
			UpdateTimeZone();
		}
		internal TimeZoneInfo TimeZone { get; private set; }
		internal void UpdateTimeZone() {
			TimeZone = scheduler.TimeZoneEngine != null ? scheduler.TimeZoneEngine.OperationTimeZone : TimeZoneInfo.Local;
		}
	}
}
