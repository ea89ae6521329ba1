/*
 * Widens appointment slots after the base index calculation. For each appointment in [start, end),
 * LastIndexPosition begins at FirstIndexPosition and grows while the next index has no busy
 * interval that clashes with the appointment.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Internal {
	class StretchedAppointmentIndexesCalculator : AppointmentIndexesCalculator {
		public override void CalculateFinalAppointmentsIndexes(IList<AppointmentViewModel> viewInfos, int start, int end) {
			base.CalculateFinalAppointmentsIndexes(viewInfos, start, end);
			int maxIndex = BusyIntervals.Count - 1;
			for(int i = start; i < end; i++) {
				AppointmentViewModel.AppointmentIntermediateLayoutViewInfo info = viewInfos[i].IntermediateViewInfo;
				int last = info.FirstIndexPosition;
				// For example, with first index 1, maxIndex 3, index 2 free and index 3 busy, the
				// loop stops at 2 and LastIndexPosition becomes 2.
				while(last < maxIndex && IsIndexFree(last + 1, info.Interval))
					last++;
				info.LastIndexPosition = last;
			}
		}
		// Equal starts count as overlapping so that zero-length appointments block the stretch too.
		bool IsIndexFree(int index, TimeInterval interval) {
			return !BusyIntervals[index].Any(busy => busy.IntersectsWithExcludingBounds(interval) || busy.Start == interval.Start);
		}
	}
}
