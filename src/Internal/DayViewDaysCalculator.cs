/*
 * Computes the dates a day view shows after it moves by one day, by its own span, or to a new
 * start date, and returns them as new ObservableCollection instances. The public methods share
 * private helpers: GetDaysDuration gives the inclusive span from the first to the last day, and
 * AppendContinuousDays writes runs of consecutive days that stop at DateTime.MaxValue.
 */
namespace DevExpress.Xpf.Scheduling.Internal {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using DevExpress.Mvvm.Native;
    using DevExpress.XtraScheduler.Native;

    public static class DayViewDaysCalculator {
        /// <summary>
        /// Slides the window forward one day by dropping the first element and appending the last
        /// day plus one, so the count stays the same and 1,2,3 becomes 2,3,4. Null or empty input
        /// gives null, and a window that already ends on DateTime.MaxValue.Date comes back as an
        /// unchanged copy.
        /// </summary>
        public static ObservableCollection<DateTime> TryShiftToNextDay(IEnumerable<DateTime> oldDays) {
            if(oldDays == null || oldDays.Count() < 1)
                return null;
            var oldEnd = oldDays.Last();
            if(oldEnd == DateTime.MaxValue.Date)
                return new ObservableCollection<DateTime>(oldDays);
            return new ObservableCollection<DateTime>(oldDays.Skip(1).Concat(CreateShiftedDays(oldEnd, 1)));
        }
        /// <summary>
        /// Mirror of TryShiftToNextDay: prepends the first day minus one and drops the last
        /// element, so 2,3,4 becomes 1,2,3, and a window starting on DateTime.MinValue.Date is
        /// copied unchanged.
        /// </summary>
        public static ObservableCollection<DateTime> TryShiftToPrevDay(IEnumerable<DateTime> oldDays) {
            if(oldDays == null)
                return null;
            int count = oldDays.Count();
            if(count < 1)
                return null;
            var oldStart = oldDays.First();
            if(oldStart == DateTime.MinValue.Date)
                return new ObservableCollection<DateTime>(oldDays);
            return new ObservableCollection<DateTime>(CreateShiftedDays(oldStart, -1).Concat(oldDays.Take(count - 1)));
        }
        /// <summary>
        /// Moves every day forward by the window's inclusive span, so 1..5 becomes 6..10 and 1,3
        /// (span 3) becomes 4,6. Days with too little room before DateTime.MaxValue are left out,
        /// so the result can be shorter than the input.
        /// </summary>
        public static ObservableCollection<DateTime> CreateNextDays(IEnumerable<DateTime> oldDays) {
            int daysDuration = GetDaysDuration(oldDays);
            TimeSpan shiftedSpan = TimeSpan.FromDays(daysDuration);
            IEnumerable<DateTime> source = oldDays.Where(d => DateTime.MaxValue - d >= shiftedSpan);
            return CreateShiftedDaysCore(source, daysDuration);
        }
        /// <summary>
        /// The span is negative here, so the filter keeps only days at least that many days after
        /// DateTime.MinValue, and 6..10 becomes 1..5.
        /// </summary>
        public static ObservableCollection<DateTime> CreatePrevDays(IEnumerable<DateTime> oldDays) {
            int daysDuration = -GetDaysDuration(oldDays);
            TimeSpan shiftedSpan = TimeSpan.FromDays(daysDuration);
            IEnumerable<DateTime> source = oldDays.Where(d => DateTime.MinValue - d <= shiftedSpan);
            return CreateShiftedDaysCore(source, daysDuration);
        }
        public static ObservableCollection<DateTime> CreateShiftedDays(IEnumerable<DateTime> oldDays, DateTime newStart) {
            DateTime oldStart = oldDays.First();
            if(oldStart == newStart)
                return new ObservableCollection<DateTime>(oldDays);
            // Difference in whole days; a jump at least as wide as the inclusive span shares no
            // days with the old window, so a fresh consecutive run of the same count is built.
            int diff = (newStart - oldStart).Days;
            int days = GetDaysDuration(oldDays);
            int viewDayCount = oldDays.Count();
            if(Math.Abs(diff) >= days)
                return CreateContinuousDays(newStart, viewDayCount);
            ObservableCollection<DateTime> result = new ObservableCollection<DateTime>();
            if(diff > 0) {
                // Forward case: old days 1..5 and a new start of 3 give 3,4,5, then 6,7 fill the
                // count. A new start inside a gap leads: days 1,3,5 and a new start of 2 give 2,3,5.
                if(!oldDays.Contains(newStart))
                    result.Add(newStart);
                AppendLargerDays(result, oldDays, newStart);
                int appendedDaysCount = result.Count;
                if(appendedDaysCount < viewDayCount)
                    AppendContinuousDays(result, appendedDaysCount == 0 ? newStart : result[appendedDaysCount - 1].AddDays(1), viewDayCount - appendedDaysCount);
                return result;
            }
            // Backward case: because the jump is smaller than the span, the modulo leaves the
            // number of days from newStart to the old start. Old days 10..14 and a new start of 8
            // give 8,9 and then 10,11,12, keeping five days.
            int oldDaysCountToAppend = Math.Min(-diff % days, viewDayCount);
            AppendContinuousDays(result, newStart, oldDaysCountToAppend);
            AppendDays(result, oldDays.Take(viewDayCount - oldDaysCountToAppend));
            return result;
        }
        public static ObservableCollection<DateTime> CreateContinuousDays(DateTime start, int count) {
            ObservableCollection<DateTime> result = new ObservableCollection<DateTime>();
            AppendContinuousDays(result, start.Date, count);
            return result;
        }
        public static ObservableCollection<DateTime> CopyFrom(IEnumerable<DateTime> source) {
            ObservableCollection<DateTime> result = new ObservableCollection<DateTime>();
            AppendDays(result, source);
            return result;
        }
        static ObservableCollection<DateTime> CreateShiftedDaysCore(IEnumerable<DateTime> source, int shiftedDays) {
            ObservableCollection<DateTime> result = new ObservableCollection<DateTime>();
            foreach(DateTime day in source)
                result.Add(day.AddDays(shiftedDays));
            return result;
        }
        /// <summary>
        /// Always adds start, even for a count of zero or less, then stops early rather than pass
        /// DateTime.MaxValue, so a run starting on DateTime.MaxValue.Date holds one day.
        /// </summary>
        static void AppendContinuousDays(ObservableCollection<DateTime> target, DateTime start, int count) {
            DateTime current = start;
            target.Add(current);
            for(int i = 1; i < count; i++) {
                if(DateTime.MaxValue - current < TimeSpan.FromDays(1))
                    return;
                current = current.AddDays(1);
                target.Add(current);
            }
        }
        /// <summary>
        /// Keeps source order and includes value itself when present.
        /// </summary>
        static void AppendLargerDays(ObservableCollection<DateTime> target, IEnumerable<DateTime> source, DateTime value) {
            foreach(DateTime day in source)
                if(day >= value)
                    target.Add(day);
        }
        static void AppendDays(ObservableCollection<DateTime> target, IEnumerable<DateTime> source) {
            foreach(DateTime day in source)
                target.Add(day);
        }
        /// <summary>
        /// Inclusive whole-day span from the first to the last element: days 1 and 5 give 5,
        /// however many days lie between.
        /// </summary>
        static int GetDaysDuration(IEnumerable<DateTime> days) {
            return (days.Last() - days.First()).Days + 1;
        }
        static IEnumerable<DateTime> CreateShiftedDays(DateTime start, int days) {
            return start.AddDays(days).Yield();
        }
    }
}
