/*
 * Moves the keyboard selection in a month view where stepping past the first or last visible date
 * hands the selection to the neighbouring visible resource. Both overrides turn the direction into
 * a sign, read the visible intervals and resources from the scheduler, and step from SelectionEnd.
 * They then pass the new date, the resource and the visible date bounds to CreateMovedSelection.
 * When LimitIntervalCalculator is set, stepping repeats until CheckValidDate accepts the date, and
 * returning null means no move. The resource only changes when continueSelection is false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling.Internal {
	internal class MonthViewGroupByDateSelectionManager : MonthViewViewSelectionManager {
		public MonthViewGroupByDateSelectionManager(SchedulerControl scheduler, MonthView view)
			: base(scheduler, view) {
		}
		/// <summary>
		/// Steps one day through GetValidDate. A date before the first interval's start or after
		/// the last interval's end (inclusive here) switches to the adjacent resource instead.
		/// Moving right, the selection restarts at the first valid visible date; moving left, it
		/// restarts at the start of the last time range.
		/// </summary>
		protected override DateTimeRangeResource MoveSelectionLeftRight(SelectionAction direction, bool continueSelection) {
			int sign = direction == SelectionAction.Right ? 1 : -1;
			IList<DateTimeRange> visibleIntervals = Scheduler.VisibleIntervals;
			IList<ResourceItem> visibleResources = Scheduler.VisibleResources;
			GetWeekNumber(SelectionEnd);
			int resourceIndex = visibleResources.IndexOf(Scheduler.SelectedResource);
			DateTime visibleIntervalsStart = visibleIntervals.First().Start.Date;
			DateTime visibleIntervalsEnd = visibleIntervals.Last().End.Date;
			DateTime result;
			if (LimitIntervalCalculator == null) {
				result = GetValidDate(SelectionEnd.AddDays(sign), sign);
				if ((result < visibleIntervalsStart || visibleIntervalsEnd < result) && !continueSelection) {
					int resIdx = resourceIndex + sign;
					if (resIdx >= 0 && resIdx < visibleResources.Count) {
						resourceIndex = resIdx;
						result = sign > 0
							? GetValidDate(visibleIntervalsStart, 1)
							: GetValidDate(TimeCellScale.GetPrevTimeRange(visibleIntervalsEnd).Start, -1);
					}
				}
			}
			else {
				DateTime selectionEnd = SelectionEnd;
				// Each pass starts from the date the previous pass rejected, so invalid days are
				// skipped one at a time in the same direction, possibly across a resource switch.
				while (true) {
					result = GetValidDate(selectionEnd.AddDays(sign), sign);
					if (result < visibleIntervalsStart || visibleIntervalsEnd < result) {
						if (!continueSelection) {
							var resIdx = resourceIndex + sign;
							if (resIdx >= 0 && resIdx < visibleResources.Count) {
								resourceIndex = resIdx;
								result = sign > 0
									? GetValidDate(visibleIntervalsStart, 1)
									: GetValidDate(TimeCellScale.GetPrevTimeRange(visibleIntervalsEnd).Start, -1);
							}
							else if (!LimitIntervalCalculator.CheckValidDate(result)) {
								// There is no neighbouring resource to move into and the limit
								// rejects the date, so the move is refused.
								return null;
							}
						}
					}
					if (LimitIntervalCalculator.CheckValidDate(result))
						break;
					// Extending a selection never skips over a rejected date; it stops instead.
					if (continueSelection)
						return null;
					selectionEnd = result;
				}
			}
			return CreateMovedSelection(visibleIntervalsStart, visibleIntervalsEnd, result, visibleResources[resourceIndex]);
		}
		/// <summary>
		/// Moves by whole weeks of 7 days; unlike the horizontal move, the end bound is exclusive.
		/// </summary>
		protected override DateTimeRangeResource MoveSelectionUpDown(SelectionAction direction, bool continueSelection) {
			int sign = direction == SelectionAction.Down ? 1 : -1;
			IList<DateTimeRange> visibleIntervals = Scheduler.VisibleIntervals;
			IList<ResourceItem> visibleResources = Scheduler.VisibleResources;
			int resourceIndex = visibleResources.IndexOf(Scheduler.SelectedResource);
			DateTime visibleIntervalsStart = visibleIntervals.First().Start.Date;
			DateTime visibleIntervalsEnd = visibleIntervals.Last().End.Date;
			DateTime result;
			if (LimitIntervalCalculator == null) {
				result = SelectionEnd.AddDays(7 * sign);
				if ((result < visibleIntervalsStart || visibleIntervalsEnd <= result) && !continueSelection) {
					int resIdx = resourceIndex + sign;
					if (resIdx >= 0 && resIdx < visibleResources.Count) {
						resourceIndex = resIdx;
						// Goes back (Count - 1) weeks in the neighbouring resource. For example,
						// with 6 visible intervals, pressing down from the last row subtracts 35
						// days and lands on the same weekday in the first row.
						result = SelectionEnd.AddDays(-sign * (visibleIntervals.Count - 1) * 7);
					}
				}
			}
			else {
				DateTime selectionEnd = SelectionEnd;
				while (true) {
					result = selectionEnd.AddDays(7 * sign);
					if (result < visibleIntervalsStart || visibleIntervalsEnd <= result) {
						if (!continueSelection) {
							var resIdx = resourceIndex + sign;
							if (resIdx >= 0 && resIdx < visibleResources.Count) {
								resourceIndex = resIdx;
								result = selectionEnd.AddDays(-sign * (visibleIntervals.Count - 1) * 7);
							}
							else if (!LimitIntervalCalculator.CheckValidDate(result)) {
								return null;
							}
						}
					}
					if (LimitIntervalCalculator.CheckValidDate(result))
						break;
					if (continueSelection)
						return null;
					selectionEnd = result;
				}
			}
			return CreateMovedSelection(visibleIntervalsStart, visibleIntervalsEnd, result, visibleResources[resourceIndex]);
		}
	}
}
