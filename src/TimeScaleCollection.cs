using System;

namespace DevExpress.Xpf.Scheduling {
	public class TimeScaleCollection : SchedulerFrameworkComponentCollection<TimeScaleBase> {
		internal void LoadDefaults() {
			Add(new TimeScaleYear() { IsEnabled = false });
			Add(new TimeScaleDay());
			Add(new FixedTimeScale(TimeSpan.FromHours(1)) { IsEnabled = false });
			Add(new FixedTimeScale(TimeSpan.FromMinutes(15)) { IsEnabled = false });
		}
	}
}
