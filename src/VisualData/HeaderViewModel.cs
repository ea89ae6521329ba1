/*
 * Header view models pair a time interval with a resource for binding. The abstract base turns the
 * interval into a DateTimeRange for display and keeps an IntervalResourcePair for code that works
 * through IIntervalResourceContainer. Through ISelectableInterval it always reports that it is not
 * selected. Date headers add display texts and a flag for today, and timeline date headers add
 * grid placement values.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Panels;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.VisualData {
    public abstract class HeaderViewModel : NotifyPropertyChangedBase, IIntervalResourceContainer, ISelectableInterval {
        protected HeaderViewModel(TimeInterval interval, ResourceItem resource) {
            Interval = DateTimeRangeHelper.ToDateTimeRange(interval);
            Resource = resource;
            IntervalResource = new IntervalResourcePair(interval, Resource);
        }
        public DateTimeRange Interval { get; private set; }
        public ResourceItem Resource { get; private set; }
        IntervalResourcePair IntervalResource { get; set; }

        IntervalResourcePair IIntervalResourceContainer.IntervalResource {
            get { return IntervalResource; }
        }

        bool ISelectableInterval.IsSelected {
            get { return false; }
        }
    }
    public class DateHeaderViewModel : HeaderViewModel {
        public DateHeaderViewModel(TimeInterval interval, ResourceItem resource, IEnumerable<string> displayTexts)
            : base(interval, resource) {
            DisplayTexts = displayTexts;
            // This compares only the date part of the start with the local current date, once, at
            // construction. It is never recomputed, so a header built for today stays flagged
            // after midnight. An interval starting today at 23:00 counts as today.
            IsToday = interval.Start.Date == DateTime.Today;
        }
        public IEnumerable<string> DisplayTexts { get; private set; }
        public bool IsToday { get; private set; }
    }
    public class TimelineDateHeaderViewModel : DateHeaderViewModel {
        public TimelineDateHeaderViewModel(TimeInterval interval, ResourceItem resource, IEnumerable<string> displayTexts) : base(interval, resource, displayTexts) {
        }
        /// <summary>
        /// These placement values are plain auto-properties, so changing them raises no
        /// property-change notification.
        /// </summary>
        internal double Row { get; set; }
        internal double Column { get; set; }
        internal double RowSpan { get; set; }
        internal double ColumnSpan { get; set; }
        internal double ColumnsCount { get; set; }
    }
}
