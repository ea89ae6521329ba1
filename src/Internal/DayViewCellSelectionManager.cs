/*
 * Moves the day-view cell selection in response to keyboard actions. The constructor takes a
 * snapshot of the scheduler's selected interval, resource, selection anchor and cell scale, and
 * these values are not refreshed after a move. MoveSelection clears any appointment selection and
 * asks a helper for the new range: left and right can also change resource, while up and down stay
 * in the same column. It passes any non-empty result to SetSelection, which replaces or extends
 * the cell selection and scrolls it into view. Left and right number every resource-and-day pair
 * as one column and navigate the view when a step goes past either end. Page up and page down also
 * set the view's top row themselves.
 */
using System;
using System.Linq;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Core;
using DevExpress.XtraScheduler.Internal;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler.Native;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling.Internal {
	internal class DayViewCellSelectionManager {
				internal DayViewCellSelectionManager(SchedulerControl scheduler, DayViewBase view) {
			Scheduler = scheduler;
			View = view;
			SelectedInterval = Scheduler.SelectedInterval;
			SelectedResource = Scheduler.SelectedResource;
			// When the selection is an all-day interval, a day scale is used instead of the view's
			// cell scale. Every later step then moves by whole days.
			TimeCellScale = View.GetBaseTimeScale();
			if (IsAllDaySelection)
				TimeCellScale = new TimeScaleDay();
			SelectionStart = Scheduler.CellSelectionController.SelectionStart;
			// SelectionEnd is the start of the cell at the moving edge, opposite the anchor. For
			// example, with 30-minute cells, a selection of 9:00–10:30 and an anchor of 9:00, it
			// is 10:00. If the anchor is 10:00 and the selection runs 9:00–10:30, the interval
			// starts before the anchor, so the edge is 9:00.
			SelectionEnd = SelectedInterval.Start < SelectionStart ? SelectedInterval.Start : TimeCellScale.GetPrevTimeRange(SelectedInterval.End).Start;
		}
		protected SchedulerControl Scheduler { get; set; }
		protected DayViewBase View { get; set; }
		ITimeScale TimeCellScale { get; set; }
		DateTimeRange SelectedInterval { get; set; }
		ResourceItem SelectedResource { get; set; }
		bool IsAllDaySelection { get { return DateTimeRangeHelper.IsAllDayInterval(SelectedInterval); } }
		DateTime SelectionStart { get; set; }
		DateTime SelectionEnd { get; set; }
		/// <summary>
		/// Appointment selection is cleared before any cell move, even if the move ends up doing
		/// nothing. Home, End, PageUp and PageDown keep the current resource. Left, Right, Up and
		/// Down get their resource from the helper.
		/// </summary>
		internal void MoveSelection(SelectionAction direction, bool continueSelection) {
			Scheduler.AppointmentSelectionController.ClearSelection();
			switch (direction) {
				case SelectionAction.Left:
				case SelectionAction.Right:
					MoveSelectionCore(TryChangeSelectionColumn(direction == SelectionAction.Left, continueSelection), continueSelection);
					break;
				case SelectionAction.Up:
				case SelectionAction.Down:
					MoveSelectionCore(MoveSelectionUpDown(direction == SelectionAction.Up, continueSelection), continueSelection);
					break;
				case SelectionAction.Home:
					MoveSelectionCore(MoveSelectionHome(), SelectedResource, continueSelection);
					break;
				case SelectionAction.End:
					MoveSelectionCore(MoveSelectionEnd(), SelectedResource, continueSelection);
					break;
				case SelectionAction.PageDown:
					MoveSelectionCore(MoveSelectionPageDown(), SelectedResource, continueSelection);
					break;
				case SelectionAction.PageUp:
					MoveSelectionCore(MoveSelectionPageUp(), SelectedResource, continueSelection);
					break;
			}
		}
		/// <summary>
		/// A null result means the column change failed. An empty interval means there is no move.
		/// In both cases the selection is left unchanged.
		/// </summary>
		void MoveSelectionCore(DateTimeRangeResource selection, bool continueSelection) {
			if (selection == null) return;
			if (!selection.Interval.IsEmpty)
				SetSelection(selection, continueSelection);
		}
		void MoveSelectionCore(DateTimeRange selectedInterval, ResourceItem selectedResource, bool continueSelection) {
			if (!selectedInterval.IsEmpty)
				SetSelection(new DateTimeRangeResource(selectedInterval, selectedResource), continueSelection);
		}
		/// <summary>
		/// Builds one cell at the moving edge and shifts it so that its end's time of day equals
		/// the end of visible time intersected with work time. For example, cell 10:00–10:30 with
		/// an intersection ending at 18:00 gives an offset of 7:30, so the result is 17:30–18:00 on
		/// the same day.
		/// </summary>
		DateTimeRange MoveSelectionEnd() {
			DateTimeRange newSelectedInterval = new DateTimeRange(SelectionEnd, TimeCellScale.GetNextTimeRange(SelectionEnd).Start);
			TimeSpan offsetToEnd = -newSelectedInterval.End.TimeOfDay + View.ActualVisibleTime.Intersect(View.ActualWorkTime).End;
			return new DateTimeRange(newSelectedInterval.Start.Add(offsetToEnd), newSelectedInterval.End.Add(offsetToEnd));
		}
		/// <summary>
		/// Same as MoveSelectionEnd, but aligns the cell's start with the start of the visible and
		/// work time intersection. For example, cell 10:00–10:30 with the intersection starting at
		/// 9:00 gives 9:00–9:30.
		/// </summary>
		DateTimeRange MoveSelectionHome() {
			DateTimeRange newSelectedInterval = new DateTimeRange(SelectionEnd, TimeCellScale.GetNextTimeRange(SelectionEnd).Start);
			TimeSpan offsetToStart = -newSelectedInterval.Start.TimeOfDay + View.ActualVisibleTime.Intersect(View.ActualWorkTime).Start;
			return new DateTimeRange(newSelectedInterval.Start.Add(offsetToStart), newSelectedInterval.End.Add(offsetToStart));
		}
		/// <summary>
		/// Moves the selection down by one page, meaning the scrolled row span, within the same day
		/// column, and scrolls the view to match. For example, with rows 8:00–12:00, 30-minute
		/// cells, a selection at 9:00 and visible time 0:00–24:00, the new cell is 13:00–13:30. The
		/// top row becomes min(20:00, 8:00 + 4h) = 12:00, which keeps 13:00 on the page.
		/// </summary>
		DateTimeRange MoveSelectionPageDown() {
			DateTime actualBaseColumnDate = CalculateBaseColumnDate();
			if (actualBaseColumnDate == DateTime.MinValue)
				return DateTimeRange.Empty;
			ITimeScale visibleTimeScale = View.GetBaseTimeScale();
			DateTimeRange actualSelectedInterval = Scheduler.SelectedInterval;
			TimeSpan visibleTimeLength = View.BottomRowTime - View.TopRowTime;
			TimeSpan newSelectionStartOffset = actualSelectedInterval.Start + visibleTimeLength - actualBaseColumnDate;
			// A timed selection is floored to a cell and clamped to the last cell before the
			// visible end. An all-day selection instead drops to the first visible time of the
			// day.
			if (!DateTimeRangeHelper.IsAllDayInterval(Scheduler.SelectedInterval)) {
				newSelectionStartOffset = visibleTimeScale.Floor(actualBaseColumnDate + newSelectionStartOffset) - actualBaseColumnDate;
				if (newSelectionStartOffset >= View.ActualVisibleTime.End) {
					newSelectionStartOffset = visibleTimeScale.GetPrevTimeRange(actualBaseColumnDate + View.ActualVisibleTime.End).Start - actualBaseColumnDate;
				}
			}
			else newSelectionStartOffset = View.ActualVisibleTime.Start;
			DateTime newSelectionDate = actualBaseColumnDate + newSelectionStartOffset;
			// This is the largest top row that still fills a page. The view scrolls by the same
			// amount the selection moved, capped at that value. If the new cell would then fall
			// outside the page, the top row is set to the cell itself.
			TimeSpan newTopRowTimeOffset = View.ActualVisibleTime.End - visibleTimeLength;
			TimeSpan topRowByScroll = DateTimeHelper.Min(newTopRowTimeOffset, View.TopRowTime + (newSelectionDate - Scheduler.SelectedInterval.Start));
			if (newSelectionStartOffset < topRowByScroll || newSelectionStartOffset > topRowByScroll + visibleTimeLength)
				topRowByScroll = newSelectionStartOffset;
			View.TopRowTime = topRowByScroll;
			return new DateTimeRange(newSelectionDate, visibleTimeScale.GetNextTimeRange(newSelectionDate).Start);
		}
		/// <summary>
		/// Mirrors page down. It has no effect on an all-day selection. The new offset is floored
		/// to a cell and never goes above the first visible time. The top row follows the selection
		/// by the same shift, with the same fallback when the cell lands off the page.
		/// </summary>
		DateTimeRange MoveSelectionPageUp() {
			if (DateTimeRangeHelper.IsAllDayInterval(Scheduler.SelectedInterval))
				return DateTimeRange.Empty;
			DateTime actualBaseColumnDate = CalculateBaseColumnDate();
			if (actualBaseColumnDate == DateTime.MinValue)
				return DateTimeRange.Empty;
			ITimeScale visibleTimeScale = View.GetBaseTimeScale();
			DateTimeRange actualSelectedInterval = Scheduler.SelectedInterval;
			TimeSpan visibleTimeLength = View.BottomRowTime - View.TopRowTime;
			TimeSpan newSelectionStartOffset = actualSelectedInterval.Start - visibleTimeLength - actualBaseColumnDate;
			newSelectionStartOffset = visibleTimeScale.Floor(actualBaseColumnDate + newSelectionStartOffset) - actualBaseColumnDate;
			if (newSelectionStartOffset < View.ActualVisibleTime.Start)
				newSelectionStartOffset = View.ActualVisibleTime.Start;
			DateTime newSelectionDate = actualBaseColumnDate + newSelectionStartOffset;
			TimeSpan topRowByScroll = View.TopRowTime + (newSelectionDate - Scheduler.SelectedInterval.Start);
			if (newSelectionStartOffset < topRowByScroll || newSelectionStartOffset > topRowByScroll + visibleTimeLength)
				topRowByScroll = newSelectionStartOffset;
			View.TopRowTime = topRowByScroll;
			return new DateTimeRange(newSelectionDate, visibleTimeScale.GetNextTimeRange(newSelectionDate).Start);
		}
		/// <summary>
		/// Returns the start of the visible day whose scrolled row span overlaps the current
		/// selection. If none does, it retries with each day's whole visible time range. It returns
		/// DateTime.MinValue when neither search finds a day, and the page moves treat that value
		/// as no move.
		/// </summary>
		DateTime CalculateBaseColumnDate() {
			TimeSpan viewableLength = View.BottomRowTime;
			DateTime visibleStartDate = DateTime.MinValue;
			foreach (TimeInterval visibleIntervals in Scheduler.InnerVisibleIntervals) {
				TimeInterval viewerIntervals = new TimeInterval(visibleIntervals.Start.Add(View.TopRowTime), visibleIntervals.Start.Add(viewableLength));
				if (viewerIntervals.IntersectsWith(Scheduler.SelectedInterval.ToTimeInterval())) {
					visibleStartDate = visibleIntervals.Start;
					break;
				}
			}
			if (visibleStartDate == DateTime.MinValue)
				foreach (TimeInterval visible in Scheduler.InnerVisibleIntervals)
					if (new TimeInterval(visible.Start.Add(View.ActualVisibleTime.Start), visible.Start.Add(View.ActualVisibleTime.End)).IntersectsWith(Scheduler.SelectedInterval.ToTimeInterval())) {
						visibleStartDate = visible.Start;
						break;
					}
			return visibleStartDate;
		}
		/// <summary>
		/// All-day intervals are not passed to the vertical scroll-into-view. The resource is
		/// always brought into view.
		/// </summary>
		void SetSelection(DateTimeRangeResource newSelection, bool continueSelection) {
			if (continueSelection) {
				Scheduler.CellSelectionController.ContinueSelection(newSelection.Interval, false);
			} else {
				Scheduler.CellSelectionController.SetSelection(newSelection.Interval, newSelection.Resource);
			}
			if (!DateTimeRangeHelper.IsAllDayInterval(newSelection.Interval)) {
				View.VisualData.EnsureIntervalVisible(newSelection.Interval);
			}
			View.EnsureResourceVisible(newSelection.Resource);
		}
		/// <summary>
		/// When the selection is not being extended, it first collapses to one edge. Moving down
		/// steps from the last cell, and moving up steps from the first cell. When extending, the
		/// snapshot anchor and moving edge are used as they are.
		/// </summary>
		protected DateTimeRangeResource MoveSelectionUpDown(bool moveUp, bool continueSelection) {
			DateTime selectionStart = SelectionStart;
			DateTime selectionEnd = SelectionEnd;
			if (!continueSelection) {
				selectionStart = !moveUp ? SelectedInterval.Start : TimeCellScale.GetPrevTimeRange(SelectedInterval.End).Start;
				selectionEnd = !moveUp ? TimeCellScale.GetPrevTimeRange(SelectedInterval.End).Start : SelectedInterval.Start;
			}
			int resourceIndex = Scheduler.InnerVisibleResources.FindIndex(x => x == SelectedResource);
			int currentColumnIndex = CalculateColumnIndex(selectionStart, resourceIndex);
			int selectedColumnIndex = CalculateColumnIndex(selectionEnd, resourceIndex);
			DateTimeRange selectAfter = moveUp ? TimeCellScale.GetPrevTimeRange(selectionEnd) : TimeCellScale.GetNextTimeRange(selectionEnd);
			DateTimeRangeResource selectAfterResource = new DateTimeRangeResource(selectAfter, SelectedResource);
			int newSelectedColumnIndex = CalculateColumnIndex(selectAfterResource.Interval.Start, resourceIndex);
			// If the stepped cell lands in a column further from the anchor's column than the
			// current edge, the interval becomes the range between the cells on either side of the
			// edge. This stops the step from crossing into another day.
			if (Math.Abs(newSelectedColumnIndex - currentColumnIndex) > Math.Abs(selectedColumnIndex - currentColumnIndex))
				selectAfterResource.Interval = new DateTimeRange(TimeCellScale.GetPrevTimeRange(selectionEnd).End, TimeCellScale.GetNextTimeRange(selectionEnd).Start);
			if (IsAllDaySelection) {
				if (!moveUp && !continueSelection) {
					// Moving down from the all-day row without extending selects the first time
					// cell of that column's day.
					DateTime columnStart = View.InnerActualVisibleIntervals[CalculateIntervalIndex(selectedColumnIndex)].Start;
					bool dummy;
					selectAfterResource.Interval = View.GetBaseTimeScale().GetTimeRange(columnStart, out dummy);
				}
			}
			else {
				int afterIntervalIndex = CalculateIntervalIndex(currentColumnIndex);
				// Moving up from a single cell at the very start of its day's visible interval,
				// with the all-day area shown, selects the whole day in the all-day row.
				if (moveUp && !continueSelection && SelectionEnd == SelectionStart && SelectionEnd == View.InnerActualVisibleIntervals[afterIntervalIndex].Start && View.ShowAllDayArea)
					selectAfterResource.Interval = new DateTimeRange(Scheduler.InnerVisibleIntervals[afterIntervalIndex].Start, Scheduler.InnerVisibleIntervals[afterIntervalIndex].Start.AddDays(1));
			}
			return selectAfterResource;
		}
		/// <summary>
		/// With a limit interval, candidate columns that fall outside the limit are skipped.
		/// Without one, a single step is taken.
		/// </summary>
		protected DateTimeRangeResource TryChangeSelectionColumn(bool moveLeft, bool continueSelection) {
			if (Scheduler.HasLimitInterval)
				return TryChangeSelectionColumnByLimitInterval(moveLeft, continueSelection);
			else
				return TryChangeSelectionColumnCore(moveLeft, continueSelection);
		}
		DateTimeRangeResource TryChangeSelectionColumnCore(bool moveLeft, bool continueSelection) {
			DateTimeRange newSelectedInterval;
			ResourceItem newSelectedResource;
			if (!TryCalculateNewSelectedInterval(moveLeft, continueSelection, SelectedInterval, SelectionEnd, SelectedResource, out newSelectedInterval, out newSelectedResource))
				return null;
			return new DateTimeRangeResource(newSelectedInterval, newSelectedResource);
		}
		DateTimeRangeResource TryChangeSelectionColumnByLimitInterval(bool moveLeft, bool continueSelection) {
			ILimitIntervalCalculator calculator = View.CreateLimitIntervalCalculator();
			DateTimeRange currentSelectedInterval = SelectedInterval;
			ResourceItem currentSelectedResource = SelectedResource;
			DateTime currentSelectionEnd = SelectionEnd;
			// Each pass steps one column further from the previous candidate. The search gives up
			// when extending, or when a step does not change the resource.
			while (true) {
				DateTimeRange newSelectedInterval;
				ResourceItem newSelectedResource;
				if (!TryCalculateNewSelectedInterval(moveLeft, continueSelection, currentSelectedInterval, currentSelectionEnd, currentSelectedResource, out newSelectedInterval, out newSelectedResource))
					return null;
				if (calculator.CheckValidSelectedRange(newSelectedInterval))
					return new DateTimeRangeResource(newSelectedInterval, newSelectedResource);
				if (continueSelection)
					return null;
				if (newSelectedResource.Equals(currentSelectedResource))
					return null;
				currentSelectedInterval = newSelectedInterval;
				currentSelectedResource = newSelectedResource;
				currentSelectionEnd = currentSelectedInterval.End;
			}
		}
		/// <summary>
		/// Numbers columns 0 to maxColumnIndex across all resource and day pairs, then moves one
		/// column left or right. Stepping past either end navigates the view and tries again. It
		/// returns false, with an empty interval and null resource, when an extended edge is
		/// outside the visible columns or navigation does not change the index.
		/// </summary>
		bool TryCalculateNewSelectedInterval(bool moveLeft, bool continueSelection, DateTimeRange oldSelectedInterval, DateTime oldSelectedEnd, ResourceItem oldSelectedResource,
										 out DateTimeRange newSelectedInterval, out ResourceItem newSelectedResource) {
			int step = moveLeft ? -1 : 1;
			int maxColumnIndex = Scheduler.InnerVisibleResources.Count * View.InnerActualVisibleIntervals.Count - 1;
			ResourceItemCollection visibleResources = Scheduler.InnerVisibleResources;
			int oldSelectedResourceIndex = visibleResources.FindIndex(x => x == oldSelectedResource);
			DateTime actualSelectionEnd = CreateActualSelectionEnd(oldSelectedInterval, oldSelectedEnd, moveLeft, continueSelection);
			DateTime oldSelectedColumnStart = FloorToDayColumnStart(actualSelectionEnd);
			int columnIndex = CalculateColumnIndex(actualSelectionEnd, oldSelectedResourceIndex);
			int newColumnIndex = columnIndex + step;
			DateTime newBaseColumnStart = oldSelectedColumnStart;
			if (continueSelection)
				if (columnIndex < 0 || columnIndex > maxColumnIndex) {
					newSelectedInterval = DateTimeRange.Empty;
					newSelectedResource = null;
					return false;
				}
			if (newColumnIndex < 0) {
				int indexBeforeScroll = newColumnIndex;
				// The column of the last selected cell is recorded before navigating. It becomes
				// the offset base if the step wraps to the last column after the view changes.
				DateTime prevColumnStart = FloorToDayColumnStart(TimeCellScale.GetPrevTimeRange(oldSelectedInterval.End).Start);
				View.NavigatePrevInterval();
				ResourceItem firstResource = visibleResources.First();
				newColumnIndex = CalculateColumnIndex(oldSelectedInterval.Start, visibleResources.FindIndex(x => x == firstResource)) - 1;
				// The old start is looked up again after navigation. If its index plus the step
				// equals the index before navigating, the view did not move and the step fails.
				if (indexBeforeScroll == newColumnIndex) {
					newSelectedInterval = DateTimeRange.Empty;
					newSelectedResource = null;
					return false;
				}
				if (newColumnIndex < 0) {
					newBaseColumnStart = prevColumnStart;
					newColumnIndex = maxColumnIndex;
				}
			}
			else if (newColumnIndex > maxColumnIndex) {
				int indexBeforeScroll = newColumnIndex;
				// The column of the selection's start is recorded before navigating. It becomes
				// the base if the step wraps to column 0.
				DateTime nextColumnStart = FloorToDayColumnStart(oldSelectedInterval.Start);
				View.NavigateNextInterval();
				ResourceItem lastResource = visibleResources.Last();
				newColumnIndex = CalculateColumnIndex(TimeCellScale.GetPrevTimeRange(oldSelectedInterval.End).Start, visibleResources.FindIndex(x => x == lastResource)) + 1;
				if (indexBeforeScroll == newColumnIndex) {
					newSelectedInterval = DateTimeRange.Empty;
					newSelectedResource = null;
					return false;
				}
				if (newColumnIndex > maxColumnIndex || newColumnIndex < 1) {
					newBaseColumnStart = nextColumnStart;
					newColumnIndex = 0;
				}
			}
			newSelectedInterval = CreateSelectedInterval(oldSelectedInterval, oldSelectedEnd, newBaseColumnStart, newColumnIndex, continueSelection);
			newSelectedResource = visibleResources[CalculateResourceIndex(newColumnIndex)];
			return true;
		}
		/// <summary>
		/// Picks the edge that a column step moves from. Without extending, moving left uses the
		/// selection's first cell and moving right uses its last cell. When extending, the moving
		/// edge is used.
		/// </summary>
		DateTime CreateActualSelectionEnd(DateTimeRange selectedInterval, DateTime selectionEnd, bool moveLeft, bool continueSelection) {
			if (!continueSelection) {
				if (moveLeft)
					return selectedInterval.Start;
				else
					return TimeCellScale.GetPrevTimeRange(selectedInterval.End).Start;
			}
			return selectionEnd;
		}
		/// <summary>
		/// The offset is the target column's interval start minus the base column start. For
		/// example, base Mon 00:00 and target Tue 00:00 give one day, so 9:00–10:00 Mon becomes
		/// 9:00–10:00 Tue. When extending, only the one cell at the moving edge is shifted.
		/// </summary>
		DateTimeRange CreateSelectedInterval(DateTimeRange selectedInterval, DateTime selectionEnd, DateTime baseColumnStart, int newColumnIndex, bool continueSelection) {
			int newIntervalIndex = CalculateIntervalIndex(newColumnIndex);
			TimeSpan offset = GetActualVisibleIntervals()[newIntervalIndex].Start - baseColumnStart;
			if (continueSelection)
				return new DateTimeRange(selectionEnd + offset, TimeCellScale.GetNextTimeRange(selectionEnd).Start + offset);
			return new DateTimeRange(selectedInterval.Start + offset, selectedInterval.End + offset);
		}
		DateTime FloorToDayColumnStart(DateTime dateTime) {
			if (IsAllDaySelection)
				return FloorToDayColumnStartCore(dateTime, Scheduler.InnerVisibleIntervals);
			return FloorToDayColumnStartCore(dateTime, View.InnerActualVisibleIntervals);
		}
		/// <summary>
		/// Looks up one tick after the given time, so a time equal to a column's start is placed in
		/// the column that begins there rather than the one ending there.
		/// </summary>
		DateTime FloorToDayColumnStartCore(DateTime dateTime, TimeIntervalCollection visibleIntervals) {
			int index = visibleIntervals.FindIndex(x => x.Contains(dateTime.AddTicks(1)));
			return visibleIntervals[index].Start;
		}
		/// <summary>
		/// With date grouping, resources vary fastest: 3 resources, day 2 and resource 1 give 2×3+1
		/// = 7. With resource grouping, days vary fastest: 5 days, resource 1 and day 2 give 1×5+2
		/// = 7. An edge outside the visible intervals gives a day index of -1.
		/// </summary>
		int CalculateColumnIndex(DateTime selectedIntervalEdge, int selectedResourceIndex) {
			int visibleIntervalIndex = GetActualVisibleIntervals().FindIndex(x => x.Contains(selectedIntervalEdge.AddTicks(1)));
			if (Scheduler.ActualGroupType == SchedulerGroupType.Date)
				return visibleIntervalIndex * Scheduler.InnerVisibleResources.Count + selectedResourceIndex;
			else
				return selectedResourceIndex * View.InnerActualVisibleIntervals.Count + visibleIntervalIndex;
		}
		TimeIntervalCollection GetActualVisibleIntervals() {
			if (!IsAllDaySelection)
				return View.InnerActualVisibleIntervals;
			else
				return Scheduler.InnerVisibleIntervals;
		}
		/// <summary>
		/// Recovers the day index from a column index using the same layout as
		/// CalculateColumnIndex. With 3 resources under date grouping, column 7 is day 2.
		/// </summary>
		int CalculateIntervalIndex(int generalIndex) {
			if (Scheduler.ActualGroupType == SchedulerGroupType.Date)
				return generalIndex / Scheduler.InnerVisibleResources.Count;
			else
				return generalIndex % View.InnerActualVisibleIntervals.Count;
		}
		/// <summary>
		/// Recovers the resource index. With 3 resources under date grouping, column 7 is resource
		/// 1.
		/// </summary>
		int CalculateResourceIndex(int generalIndex) {
			if (Scheduler.ActualGroupType == SchedulerGroupType.Date)
				return generalIndex % Scheduler.InnerVisibleResources.Count;
			else
				return generalIndex / View.InnerActualVisibleIntervals.Count;
		}
	}
}
