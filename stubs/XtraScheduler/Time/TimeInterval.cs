// Stand-in for the scheduling core's TimeInterval: a mutable [Start, End] span of time.
using System;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.XtraScheduler {
	public class TimeInterval {
		DateTime start;
		DateTime end;
		bool allDay;
		public TimeInterval() {
		}
		public TimeInterval(DateTime start, DateTime end) {
			this.start = start;
			this.end = end < start ? start : end;
		}
		public TimeInterval(DateTime start, TimeSpan duration) : this(start, DateTimeHelper.AddTimeSpanWithoutOverfull(start, duration)) {
		}
		public static TimeInterval Empty { get { return new TimeInterval(); } }
		public DateTime Start {
			get { return start; }
			set {
				start = value;
				if(end < start)
					end = start;
			}
		}
		public DateTime End {
			get { return end; }
			set {
				end = value;
				if(end < start)
					start = end;
			}
		}
		public TimeSpan Duration { get { return end - start; } }
		public TimeSpan InnerDuration { get { return end - start; } }
		public bool AllDay {
			get { return allDay; }
			set {
				allDay = value;
				if(!value)
					return;
				start = start.Date;
				DateTime endDate = end.Date;
				if(endDate < end || endDate == start)
					endDate = DateTimeHelper.AddTimeSpanWithoutOverfull(endDate, DateTimeHelper.DaySpan);
				end = endDate;
			}
		}
		public TimeInterval Clone(bool keepAllDay) {
			TimeInterval result = new TimeInterval(start, end);
			if(keepAllDay)
				result.allDay = allDay;
			return result;
		}
		public bool Contains(DateTime date) {
			return start <= date && date <= end;
		}
		public bool Contains(TimeInterval interval) {
			return start <= interval.start && interval.end <= end;
		}
		public bool IntersectsWith(TimeInterval interval) {
			return start <= interval.end && interval.start <= end;
		}
		public bool IntersectsWithExcludingBounds(TimeInterval interval) {
			return start < interval.end && interval.start < end;
		}
		public bool IntersectsWithExcludingBoundsEx(TimeInterval interval) {
			// A zero-length interval is a point: it meets a span that holds it, its end excluded.
			if(interval.start == interval.end)
				return start == end ? start == interval.start : start <= interval.start && interval.start < end;
			if(start == end)
				return interval.start <= start && start < interval.end;
			return IntersectsWithExcludingBounds(interval);
		}
		public TimeInterval Intersect(TimeInterval interval) {
			if(!IntersectsWith(interval))
				return Empty;
			return new TimeInterval(start > interval.start ? start : interval.start, end < interval.end ? end : interval.end);
		}
		public override bool Equals(object obj) {
			TimeInterval other = obj as TimeInterval;
			return !ReferenceEquals(other, null) && other.start == start && other.end == end;
		}
		public override int GetHashCode() {
			return start.GetHashCode() ^ (end.GetHashCode() << 1);
		}
		public override string ToString() {
			return string.Format("{0} - {1}", start, end);
		}
	}
}
