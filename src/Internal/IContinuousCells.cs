/*
 * Describes Count cells over one TimeInterval and resource. A cell's interval is looked up by
 * index, and a date maps to a cell index by start or end, or to the next or previous cell.
 */
using System;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Internal {
	public interface IContinuousCells {
		TimeInterval Interval { get; }
		ResourceItem Resource { get; }
		int Count { get; }
		TimeInterval GetIntervalByIndex(int index);
		int GetIndexByStartDate(DateTime date);
		int GetIndexByEndDate(DateTime date);
		int GetNextCellIndexByStartDate(DateTime date);
		int GetPreviousCellIndexByEndDate(DateTime date);
	}
}
