/*
 * Filters the dates a date navigator wants to select before they are applied. Validate reads the
 * live Shift and Ctrl key state. With a modifier held, it rejects selections over
 * MaxSelectedNonConsecutiveDates by returning the previous selection, and it clips the dates to
 * the scheduler's LimitInterval. Without a modifier, it clips the dates the same way, picks a
 * month or day view to suit the selection, widens the dates to that view's visible interval, and
 * caps the count. Every accepted result is stored in LastSelectedDates, and that stored value is
 * the fallback whenever a later selection is rejected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.Editors.DateNavigator;
using System.Windows.Input;
using System.Collections.ObjectModel;
using DevExpress.Utils;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Internal {
    public class SchedulerValueValidatingService : IValueValidatingService {
        SchedulerDateNavigatorStyleSettings styleSettings;

        public SchedulerValueValidatingService(SchedulerDateNavigatorStyleSettings styleSettings) {
            Guard.ArgumentNotNull(styleSettings, "styleSettings");
            this.styleSettings = styleSettings;
        }
        SchedulerDateNavigatorStyleSettings StyleSettings { get { return styleSettings; } }
        /// <summary>
        /// Only values above zero turn a cap on. Zero or a negative value leaves that limit off.
        /// </summary>
        int MaxSelectedConsecutiveWeeks { get { return StyleSettings == null ? -1 :StyleSettings.MaxSelectedConsecutiveWeeks; } }
        int MaxSelectedNonConsecutiveDates { get { return StyleSettings == null ? -1 : StyleSettings.MaxSelectedNonConsecutiveDates; } }

        #region IValueValidatingService Members
        public IList<DateTime> Validate(IList<DateTime> selectedDates) {
            // Rejecting returns the stored previous selection unchanged, so the over-limit dates
            // are dropped as a whole and not trimmed.
            if (MaxSelectedNonConsecutiveDates > 0 && selectedDates.Count > MaxSelectedNonConsecutiveDates && ShiftOrCtrlPressed()) {
                return StyleSettings.LastSelectedDates;
            }
            if (ShiftOrCtrlPressed()) {
                if (StyleSettings.Scheduler != null && StyleSettings.Scheduler.HasLimitInterval) {
                    selectedDates = ValidateSelectedDatesByLimitInterval(selectedDates);
                }
                this.StyleSettings.LastSelectedDates = selectedDates;
                return selectedDates;
            } else {
                // When this maximum is larger than the count, CreateDateList takes the smaller of
                // the two counts, so it returns a new List holding every date in its original
                // order.
                int datesCountFixed = StyleSettings.DateNavigator.MaxSelectionLength;
                if (datesCountFixed > selectedDates.Count)
                    selectedDates = CreateDateList(selectedDates, datesCountFixed);
                if (StyleSettings.Scheduler != null && StyleSettings.Scheduler.HasLimitInterval) {
                    selectedDates = ValidateSelectedDatesByLimitInterval(selectedDates);
                }
                // ValidateCore can widen the dates to whole visible intervals, so the count check
                // is repeated on its result.
                IList<DateTime> result = ValidateCore(selectedDates);
                if (datesCountFixed > result.Count)
                    result = CreateDateList(result, datesCountFixed);
                this.StyleSettings.LastSelectedDates = result;
                return result;
            }
        }

        /// <summary>
        /// The end is moved back one tick before taking its date, so an exclusive midnight end
        /// leaves out that last day. For example, a limit from day 1 00:00 to day 5 00:00 keeps
        /// days 1 to 4. The filter keeps the order of the input.
        /// </summary>
        IList<DateTime> ValidateSelectedDatesByLimitInterval(IList<DateTime> selectedDates) {
            DevExpress.Mvvm.DateTimeRange limitInterval = StyleSettings.Scheduler.LimitInterval;
            DateTime limitedStartBase = limitInterval.Start.Date;
            DateTime limitedEndBase = limitInterval.End.AddTicks(-1).Date;
            return selectedDates.Where(d => d >= limitedStartBase && d <= limitedEndBase).ToList();
        }

        /// <summary>
        /// When no view can be chosen, for example when there is no scheduler, the dates pass
        /// through unchanged.
        /// </summary>
        IList<DateTime> ValidateCore(IList<DateTime> selectedDates) {
            ViewBase view = CalculateView(selectedDates);
            if (view == null)
                return selectedDates;
            TimeIntervalCollection visibleInterval = view.CalculateVisibleInterval(selectedDates, StyleSettings.FocusedDate);
            return GetRestrictedDateList(visibleInterval, view);
        }
        /// <summary>
        /// With a single view, the active view is used. Seven or more consecutive days pick the
        /// first view whose exact type is MonthView, and any other selection picks the first exact
        /// DayView. If the wanted type is missing, the active view is used. Subclasses of these
        /// types do not match.
        /// </summary>
        ViewBase CalculateView(IList<DateTime> selectedDates) {
            SchedulerControl scheduler = StyleSettings.Scheduler;
            if (scheduler == null)
                return null;
            ObservableCollection<ViewBase> views = scheduler.Views;
            if (views.Count == 1)
                return scheduler.ActiveView;
            // Example: seven consecutive days choose a month view, while seven days with one gap
            // choose a day view.
            if (selectedDates.Count >= 7 && IsContinuousDays(selectedDates)) {
                ViewBase monthView = views.FirstOrDefault(v => v.GetType() == typeof(MonthView));
                if (monthView != null)
                    return monthView;
            } else {
                ViewBase dayView = views.FirstOrDefault(v => v.GetType() == typeof (DayView));
                if (dayView != null)
                    return dayView;
            }
            return scheduler.ActiveView;           
        }
        /// <summary>
        /// The cap is the number of weeks times 7 for a month view, so 2 weeks allows 14 dates.
        /// Otherwise the cap is the non-consecutive date limit. Over the cap, the previous
        /// selection is restored. In a month view, a previous selection shorter than a week is
        /// widened again to the view's visible interval. Anything still over the cap keeps only its
        /// first dates.
        /// </summary>
        IList<DateTime> GetRestrictedDateList(TimeIntervalCollection visibleInterval, ViewBase view) {
            IList<DateTime> ret = TimeIntervalCollectionHelper.ToDateTimeCollection(visibleInterval);            
            int maxSelection = -1;
            if (view.GetType() == typeof(MonthView) && MaxSelectedConsecutiveWeeks > 0) {
                maxSelection = MaxSelectedConsecutiveWeeks * 7;
            } else if (MaxSelectedNonConsecutiveDates > 0) {
                maxSelection = MaxSelectedNonConsecutiveDates;
            }
            if (maxSelection <= 0)
                return ret;
            if (ret.Count > maxSelection) {
                ret = StyleSettings.LastSelectedDates;
                if (view.GetType() == typeof(MonthView) && ret.Count < 7)
                    ret = TimeIntervalCollectionHelper.ToDateTimeCollection(view.CalculateVisibleInterval(ret, StyleSettings.FocusedDate));
            }
            if (ret.Count > maxSelection)
                return CreateDateList(ret, maxSelection);
            return ret;
        }
        /// <summary>
        /// Returns a new list with the first min(source.Count, firstItemCount) items of source, so
        /// a non-positive count gives an empty list.
        /// </summary>
        internal List<DateTime> CreateDateList(IList<DateTime> source, int firstItemCount) {
            int count = Math.Min(source.Count, firstItemCount);
            List<DateTime> result = new List<DateTime>();
            for (int i = 0; i < count; i++) {
                result.Add(source[i]);
            }
            return result;
        }
        /// <summary>
        /// Reads the physical key state at the moment of the call, not the state when the selection
        /// began.
        /// </summary>
        bool ShiftOrCtrlPressed() {
            return Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift) ||
                   Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
        }
        /// <summary>
        /// Each date must be exactly one day after the one before it, time of day included, and in
        /// ascending order. A duplicate or a gap makes the result false. Zero or one date counts as
        /// continuous.
        /// </summary>
        bool IsContinuousDays(IList<DateTime> days) {
            int count = days.Count;
            if (count <= 1)
                return true;
            DateTime day0 = days[0];
            for (int i = 1; i < count; i++) {
                DateTime day = days[i];
                if (day != day0.AddDays(1))
                    return false;
                day0 = day;
            }
            return true;
        }
        #endregion
    }
}
