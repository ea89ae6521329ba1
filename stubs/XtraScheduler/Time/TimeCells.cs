// Stand-in for the scheduling core's time cell contracts and their start/end comparers.
using System;
using System.Collections.Generic;

namespace DevExpress.XtraScheduler.Drawing {
	public interface ITimeCell {
		TimeInterval Interval { get; }
		Resource Resource { get; }
	}
	public interface ITimeIntervalCollection {
		ITimeCell this[int index] { get; }
		int Count { get; }
		int BinarySearchStartDate(DateTime date);
		int BinarySearchEndDate(DateTime date);
		int BinarySearchNextStartDate(DateTime date);
		int BinarySearchPreviousEndDate(DateTime date);
		ITimeIntervalCollection CreateEmptyCollection();
	}
	public class TimeCellStartDateComparerCore : IComparer<ITimeCell> {
		public int Compare(ITimeCell x, ITimeCell y) {
			return x.Interval.Start.CompareTo(y.Interval.Start);
		}
	}
	public class TimeCellEndDateComparerCore : IComparer<ITimeCell> {
		public int Compare(ITimeCell x, ITimeCell y) {
			return x.Interval.End.CompareTo(y.Interval.End);
		}
	}
	public interface ISchedulerFontCacheProvider {
	}
}
