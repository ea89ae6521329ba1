/*
 * Provides the shared keyboard cell-selection logic for the month view, with left/right and
 * up/down moves left abstract for derived classes. The constructor takes a snapshot of the
 * selection, its anchor and moving edge, and a month limit calculator when the scheduler has a
 * limit interval. MoveSelection picks a helper by action, then either replaces the selection and
 * brings its resource into view, or extends the selection. Page and Home/End moves clamp to the
 * limit interval and return null when already at it. Page moves shift the visible start first, and
 * every helper returns one cell of the view's scale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Core;
using DevExpress.XtraScheduler.Internal;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler.Native;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling.Internal {
	internal abstract class MonthViewViewSelectionManager {
				protected MonthViewViewSelectionManager(SchedulerControl scheduler, MonthView view) {
			Scheduler = scheduler;
			View = view;
			TimeCellScale = View.GetBaseTimeScale();
			SelectedInterval = Scheduler.SelectedInterval;
			SelectedResource = Scheduler.SelectedResource;
			SelectionStart = Scheduler.CellSelectionController.SelectionStart;
			SelectionEnd = SelectedInterval.Start < SelectionStart ? SelectedInterval.Start : TimeCellScale.GetPrevTimeRange(SelectedInterval.End).Start;
			TimeCellScale.GetNextTimeRange(SelectionStart);
			if (Scheduler.HasLimitInterval)
				this.LimitIntervalCalculator = View.CreateLimitIntervalCalculator() as MonthLimitIntervalCalculator;
		}
		protected SchedulerControl Scheduler { get; set; }
		protected MonthView View { get; set; }
		protected ITimeScale TimeCellScale { get; private set; }
		protected DateTimeRange SelectedInterval { get; private set; }
		protected ResourceItem SelectedResource { get; private set; }
		protected DateTime SelectionStart { get; private set; }
		protected DateTime SelectionEnd { get; private set; }
		protected MonthLimitIntervalCalculator LimitIntervalCalculator { get; private set; }
		public void MoveSelection(SelectionAction direction, bool continueSelection) {
			DateTimeRangeResource selectedInterval = MoveSelectionCore(direction, continueSelection);
			if (selectedInterval == null)
				return;
			if (continueSelection) {
				Scheduler.CellSelectionController.ContinueSelection(selectedInterval.Interval, false);
			} else {
				Scheduler.CellSelectionController.SetSelection(selectedInterval.Interval, selectedInterval.Resource);
				View.EnsureResourceVisible(selectedInterval.Resource);
			}
		}
		protected abstract DateTimeRangeResource MoveSelectionLeftRight(SelectionAction direction, bool continueSelection);
		protected abstract DateTimeRangeResource MoveSelectionUpDown(SelectionAction direction, bool continueSelection);
		/// <summary>
		/// Jumps by 7 days for each visible interval, so 5 intervals give 35 days. A date outside
		/// the limit is clamped to the limit edge, or there is no move if the edge is not past it.
		/// If the date leaves the visible range, the visible start shifts by the same number of
		/// days.
		/// </summary>
		DateTimeRangeResource MoveSelectionPageUpDown(SelectionAction direction) {
			IList<DateTimeRange> visibleIntervals = Scheduler.VisibleIntervals;
			int days = 7 * visibleIntervals.Count;
			int offset = (direction == SelectionAction.PageDown) ? days : -days;
			DateTime selectedDate = SelectionEnd.AddDays(offset);
			DateTime limitedDate;
			if (LimitIntervalCalculator != null && !LimitIntervalCalculator.CheckValidDate(selectedDate)) {
				if (offset > 0) {
					limitedDate = LimitIntervalCalculator.GetActualLimitedEnd();
					if (SelectionEnd.Date < limitedDate.Date)
						selectedDate = limitedDate;
					else
						return null;
				}
				else {
					limitedDate = Scheduler.LimitInterval.Start;
					if (SelectionEnd.Date > limitedDate.Date)
						selectedDate = limitedDate;
					else
						return null;
				}
			}
			DateTimeRange firstInterval = visibleIntervals.First();
			DateTime visibleStartDate = firstInterval.Start.Date;
			DateTime newStart = visibleStartDate;
			if (selectedDate >= visibleIntervals.Last().End.Date)
				newStart = newStart.AddDays(offset);
			else
				if (selectedDate < visibleStartDate)
					newStart = newStart.AddDays(offset);
			UpdateStart(newStart);
			return CreateMovedSelectionCore(selectedDate, Scheduler.SelectedResource);
		}
		protected void UpdateStart(DateTime start) {
			Scheduler.UpdateStart(start);
		}
		/// <summary>
		/// Home goes to the first day of the week and End to the last, using the scheduler's first
		/// day of week. Non-work days are skipped inward when only work days are shown. Limits are
		/// clamped the same way as for paging.
		/// </summary>
		DateTimeRangeResource MoveSelectionHomeEnd(SelectionAction direction) {
			DateTime selectedDate;
			DateTime limitedDate;
			if (direction == SelectionAction.Home) {
				selectedDate = GetStartOfWeek(SelectionEnd);
				if (LimitIntervalCalculator != null && !LimitIntervalCalculator.CheckValidDate(selectedDate)) {
					limitedDate = Scheduler.LimitInterval.Start;
					if (SelectionEnd.Date > limitedDate.Date)
						selectedDate = limitedDate;
					else
						return null;
				}
			}
			else {
				selectedDate = GetEndOfWeek(SelectionEnd);
				if (LimitIntervalCalculator != null && !LimitIntervalCalculator.CheckValidDate(selectedDate)) {
					limitedDate = LimitIntervalCalculator.GetActualLimitedEnd();
					if (SelectionEnd.Date < limitedDate.Date)
						selectedDate = limitedDate;
					else
						return null;
				}
			}
			return CreateMovedSelectionCore(selectedDate, Scheduler.SelectedResource);
		}
		protected DateTimeRangeResource CreateMovedSelectionCore(DateTime selectedDate, ResourceItem selectedResource) {
			bool dummy;
			DateTimeRange selectedDateInterval = TimeCellScale.GetTimeRange(selectedDate, out dummy);
			return new DateTimeRangeResource(selectedDateInterval, selectedResource);
		}
		/// <summary>
		/// Scrolls the visible start by a week when the selected date leaves [visibleStart,
		/// visibleEnd), then selects the date's cell.
		/// </summary>
		protected DateTimeRangeResource CreateMovedSelection(DateTime visibleStart, DateTime visibleEnd, DateTime selectedDate, ResourceItem selectedResource) {
			DateTime newStart = CreateStart(visibleStart, visibleEnd, selectedDate);
			UpdateStart(newStart);
			return CreateMovedSelectionCore(selectedDate, selectedResource);
		}
		protected DateTime CreateStart(DateTime visibleStart, DateTime visibleEnd, DateTime selectedDate) {
			if (selectedDate >= visibleEnd)
				return visibleStart.AddDays(7);
			else
				if (selectedDate < visibleStart)
				return visibleStart.AddDays(-7);
			return visibleStart;
		}
		/// <summary>
		/// When only work days are shown, steps one day at a time in the direction of step, either
		/// +1 or -1, until a work day is reached.
		/// </summary>
		protected DateTime GetValidDate(DateTime date, int step) {
			if (!View.ShowWorkDaysOnly)
				return date;
			while (!View.IsWorkDay(date))
				date = date.AddDays(step);
			return date;
		}
		/// <summary>
		/// Returns the week offset of a date from the first visible day. For example, 10 days after
		/// it gives week 1.
		/// </summary>
		protected int GetWeekNumber(DateTime date) {
			int days = (date - Scheduler.VisibleIntervals[0].Start).Days;
			int result = days / 7;
			// Integer division truncates toward zero, so dates before the first visible day are
			// moved one week further back unless they are whole weeks before it. For example, −3
			// days gives week −1, not week 0, and −7 days stays week −1.
			if (days < 0 && days % 7 != 0)
				result--;
			return result;
		}
		protected DateTime GetStartOfWeek(DateTime date) {
			return GetValidDate(DateTimeHelper.GetStartOfWeekUI(date, Scheduler.FirstDayOfWeek), 1);
		}
		protected DateTime GetEndOfWeek(DateTime date) {
			return GetValidDate(DateTimeHelper.GetStartOfWeekUI(date, Scheduler.FirstDayOfWeek).AddDays(6), -1);
		}
		DateTimeRangeResource MoveSelectionCore(SelectionAction direction, bool continueSelection) {
			switch (direction) {
				case SelectionAction.Left:
				case SelectionAction.Right:
					return MoveSelectionLeftRight(direction, continueSelection);
				case SelectionAction.Up:
				case SelectionAction.Down:
					return MoveSelectionUpDown(direction, continueSelection);
				case SelectionAction.PageUp:
				case SelectionAction.PageDown:
					return MoveSelectionPageUpDown(direction);
				case SelectionAction.Home:
				case SelectionAction.End:
					return MoveSelectionHomeEnd(direction);
				default:
					// An action not handled above returns the current selection unchanged, so
					// MoveSelection sets it again.
					return new DateTimeRangeResource(Scheduler.SelectedInterval, Scheduler.SelectedResource);
			}
		}
	}}
