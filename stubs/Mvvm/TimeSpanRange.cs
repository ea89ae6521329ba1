// Stand-in for the outside MVVM library's TimeSpanRange value type.
using System;

namespace DevExpress.Mvvm {
	public struct TimeSpanRange : IEquatable<TimeSpanRange> {
		public static readonly TimeSpanRange Zero = new TimeSpanRange();
		public static readonly TimeSpanRange Day = new TimeSpanRange(TimeSpan.Zero, TimeSpan.FromDays(1));
		readonly TimeSpan start;
		readonly TimeSpan end;
		public TimeSpanRange(TimeSpan start, TimeSpan end) {
			this.start = start;
			this.end = end;
		}
		public TimeSpan Start { get { return start; } }
		public TimeSpan End { get { return end; } }
		public TimeSpan Duration { get { return end - start; } }
		public bool IsZero { get { return Equals(Zero); } }
		public bool IsValid { get { return start <= end; } }
		public TimeSpanRange Intersect(TimeSpanRange range) {
			TimeSpan s = start > range.start ? start : range.start;
			TimeSpan e = end < range.end ? end : range.end;
			return s > e ? Zero : new TimeSpanRange(s, e);
		}
		public TimeSpanRange Union(TimeSpanRange range) {
			return new TimeSpanRange(start < range.start ? start : range.start, end > range.end ? end : range.end);
		}
		public bool Equals(TimeSpanRange other) { return start == other.start && end == other.end; }
		public override bool Equals(object obj) { return obj is TimeSpanRange && Equals((TimeSpanRange)obj); }
		public override int GetHashCode() { return start.GetHashCode() ^ (end.GetHashCode() * 397); }
	}
}
