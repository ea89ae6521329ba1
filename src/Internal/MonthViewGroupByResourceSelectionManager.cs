/*
 * Moves the keyboard selection in a month view where leaving the current week sideways hands the
 * selection to the neighbouring visible resource. Horizontal moves step one day. When the week
 * number changes and the selection is not being extended, they switch resource and land at the
 * start or end of the original week. Vertical moves step seven days and keep the selected
 * resource. With LimitIntervalCalculator set, rejected dates are skipped or the move returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling.Internal {
	internal class MonthViewGroupByResourceSelectionManager : MonthViewViewSelectionManager {
		public MonthViewGroupByResourceSelectionManager(SchedulerControl scheduler, MonthView view)
			: base(scheduler, view) {
		}
		protected override DateTimeRangeResource MoveSelectionLeftRight(SelectionAction direction, bool continueSelection) {
			int sign = direction == SelectionAction.Right ? 1 : -1;
			IList<ResourceItem> visibleResources = Scheduler.VisibleResources;
			IList<DateTimeRange> visibleIntervals = Scheduler.VisibleIntervals;
			int weekNumber = GetWeekNumber(SelectionEnd);
			int resourceIndex = visibleResources.IndexOf(Scheduler.SelectedResource);
			DateTime result;
			if (LimitIntervalCalculator == null) {
				result = GetValidDate(SelectionEnd.AddDays(sign), sign);
				// Because GetStartOfWeek uses the old SelectionEnd, moving right from a week's
				// last day selects that same week's first day in the next resource.
				if ((weekNumber != GetWeekNumber(result)) && !continueSelection) {
					int resIdx = resourceIndex + sign;
					if (resIdx >= 0 && resIdx < visibleResources.Count) {
						resourceIndex = resIdx;
						result = sign > 0 ? GetStartOfWeek(SelectionEnd) : GetEndOfWeek(SelectionEnd);
					}
				}
			}
			else {
				DateTime selectionEnd = SelectionEnd;
				while (true) {
					result = GetValidDate(selectionEnd.AddDays(sign), sign);
					if (weekNumber != GetWeekNumber(result) && !continueSelection) {
						var resIdx = resourceIndex + sign;
						if (resIdx >= 0 && resIdx < visibleResources.Count) {
							resourceIndex = resIdx;
							result = sign > 0 ? GetStartOfWeek(selectionEnd) : GetEndOfWeek(selectionEnd);
						}
						else if (!LimitIntervalCalculator.CheckValidDate(result)) {
							return null;
						}
					}
					if (LimitIntervalCalculator.CheckValidDate(result))
						break;
					if (continueSelection)
						return null;
					selectionEnd = result;
				}
			}
			return CreateMovedSelection(visibleIntervals.First().Start.Date, visibleIntervals.Last().End.Date, result, visibleResources[resourceIndex]);
		}
		protected override DateTimeRangeResource MoveSelectionUpDown(SelectionAction direction, bool continueSelection) {
			// Here sign is already the day offset of ±7. A rejected date returns null without any
			// skipping.
			int sign = (direction == SelectionAction.Down) ? 7 : -7;
			DateTime result = SelectionEnd.AddDays(sign);
			if (LimitIntervalCalculator != null) {
				if (!LimitIntervalCalculator.CheckValidDate(result))
					return null;
			}
			IList<DateTimeRange> visibleIntervals = Scheduler.VisibleIntervals;
			return CreateMovedSelection(visibleIntervals.First().Start.Date, visibleIntervals.Last().End.Date, result, Scheduler.SelectedResource);
		}
	}
}
