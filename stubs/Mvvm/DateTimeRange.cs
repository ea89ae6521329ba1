// Stand-in for the outside MVVM library's DateTimeRange value type.
using System;

namespace DevExpress.Mvvm {
	public struct DateTimeRange : IEquatable<DateTimeRange> {
		public static readonly DateTimeRange Empty = new DateTimeRange();
		public static DateTimeRange Intersect(DateTimeRange x, DateTimeRange y) {
			DateTime start = x.start > y.start ? x.start : y.start;
			DateTime end = x.end < y.end ? x.end : y.end;
			return start > end ? Empty : new DateTimeRange(start, end);
		}
		public static bool operator ==(DateTimeRange x, DateTimeRange y) { return x.Equals(y); }
		public static bool operator !=(DateTimeRange x, DateTimeRange y) { return !x.Equals(y); }
		readonly DateTime start;
		readonly DateTime end;
		public DateTimeRange(DateTime start, DateTime end) {
			this.start = start;
			this.end = end;
		}
		public DateTime Start { get { return start; } }
		public DateTime End { get { return end; } }
		public bool IsEmpty { get { return Equals(Empty); } }
		public bool IsValid { get { return start <= end; } }
		public DateTimeRange Intersect(DateTimeRange range) { return Intersect(this, range); }
		public DateTimeRange Union(DateTimeRange range) {
			if(IsEmpty)
				return range;
			if(range.IsEmpty)
				return this;
			return new DateTimeRange(start < range.start ? start : range.start, end > range.end ? end : range.end);
		}
		public bool Equals(DateTimeRange other) { return start == other.start && end == other.end; }
		public override bool Equals(object obj) { return obj is DateTimeRange && Equals((DateTimeRange)obj); }
		public override int GetHashCode() { return start.GetHashCode() ^ (end.GetHashCode() * 397); }
	}
}
