// Stand-in for the scheduling core's TimeIntervalWrapper: an interval that keeps the one it was made from.
namespace DevExpress.XtraScheduler.Native {
	public class TimeIntervalWrapper : TimeInterval {
		readonly TimeInterval interval;
		public TimeIntervalWrapper(TimeInterval interval) : base(interval.Start, interval.End) {
			this.interval = interval;
			if(interval.AllDay)
				AllDay = true;
		}
		public TimeInterval Interval { get { return interval; } }
	}
}
