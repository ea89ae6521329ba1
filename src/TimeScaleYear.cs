/*
 * A time scale one calendar year wide, with Caption and Description defaulting to "Year" and
 * display formats falling back to DisplayFormatHelper.TimelineYear when none are set.
 */
using System;
using DevExpress.Internal;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Scheduling.Internal;
using System.Collections.Generic;

namespace DevExpress.Xpf.Scheduling {
    public class TimeScaleYear : TimeScaleBase {
        static TimeScaleYear() {
            DependencyPropertyRegistrator<TimeScaleYear>.New()
            .OverrideMetadata(CaptionProperty, "Year")
            .OverrideMetadata(DescriptionProperty, "Year");
        }

        protected override IEnumerable<string> ActualDisplayFormats {
            get { return base.ActualDisplayFormats ?? DisplayFormatHelper.TimelineYear; }
        }

        /// <summary>
        /// A date in year Y maps to 1 January Y through 1 January Y+1 (exclusive) and is always
        /// visible. In the final year, where adding a year would overflow, the end is
        /// DateTime.MaxValue instead.
        /// </summary>
        protected override DateTimeRange GetTimeRange(DateTime date, out bool visible) {
            visible = true;
            DateTime start = new DateTime(date.Date.Year, 1, 1);
            DateTime end = start < DateTime.MaxValue.AddYears(-1) ? start.AddYears(1) : DateTime.MaxValue;
            return new DateTimeRange(start, end);
        }
    }
}
