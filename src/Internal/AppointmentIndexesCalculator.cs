/*
 * Assigns column indexes greedily to the appointments of one overlap group. Each BusyIntervals key
 * is a column, holding the intervals already placed in it in the order they were added.
 * CalculatePreliminaryAppointmentIndexes is called once per appointment.
 * CalculateFinalAppointmentsIndexes then stamps a range of appointments with the group's highest
 * column. State only accumulates, so the caller creates a new instance for each group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Internal {
	class AppointmentIndexesCalculator {
		Dictionary<int, IList<TimeInterval>> busyIntervals;
		public AppointmentIndexesCalculator() {
			this.busyIntervals = new Dictionary<int, IList<TimeInterval>>();
		}
		protected Dictionary<int, IList<TimeInterval>> BusyIntervals { get { return busyIntervals; } }
		public void CalculatePreliminaryAppointmentIndexes(AppointmentViewModel.AppointmentIntermediateLayoutViewInfo viewInfo, int maxIndex) {
			viewInfo.FirstIndexPosition = FindFirstIndexPosition(viewInfo, maxIndex);
		}
		public virtual void CalculateFinalAppointmentsIndexes(IList<AppointmentViewModel> viewInfos, int start, int end) {
			// This is the highest column created so far; for example, three columns give 2. Every
			// appointment here spans exactly one column.
			int maxIndex = BusyIntervals.Count - 1;
			for (int i = start; i < end; i++) {
				AppointmentViewModel.AppointmentIntermediateLayoutViewInfo info = viewInfos[i].IntermediateViewInfo;
				info.LastIndexPosition = info.FirstIndexPosition;
				info.MaxIndexInGroup = maxIndex;
			}
		}
		int FindFirstIndexPosition(AppointmentViewModel.AppointmentIntermediateLayoutViewInfo viewInfo, int maxIndex) {
			TimeInterval interval = viewInfo.Interval;
			DateTime start = interval.Start;
			DateTime end = interval.End;
			int indexesCount = BusyIntervals.Count;
			for (int index = 0; index < indexesCount; index++) {
				IList<TimeInterval> busyIntervalsPerIndex = BusyIntervals[index];
				// Only the last interval in each column is compared, so placement assumes
				// appointments arrive in non-decreasing start order.
				TimeInterval last = busyIntervalsPerIndex.Last();
				DateTime lastEnd = last.End;
				bool overlapsLast = start < lastEnd;
				if (!overlapsLast) {
					// A zero-length appointment that starts exactly where the column's last
					// interval ends is not placed there, so adjacent instant events stack in
					// separate columns. A non-empty appointment touching the end extends the last
					// interval instead of adding a new one.
					bool lastAndCurrentAreEvents = start == lastEnd && start == end;
					if (!lastAndCurrentAreEvents) {
						if (start > lastEnd)
							busyIntervalsPerIndex.Add(new TimeInterval(start, end));
						else
							last.End = end;
						return index;
					}
				}
			}
			// Example: with maxIndex 2 and three busy columns, 3 is returned and no column is
			// added. Callers read an index above maxIndex as overflow.
			if (indexesCount > maxIndex)
				return indexesCount;
			IList<TimeInterval> newIndex = new List<TimeInterval>();
			newIndex.Add(new TimeInterval(start, end));
			BusyIntervals.Add(indexesCount, newIndex);
			return indexesCount;
		}
	}
}
