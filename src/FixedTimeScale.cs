/*
 * Time scale that cuts time into slots of one fixed length, one hour by default. GetTimeRange
 * finds the slot that holds a date, and every slot it returns is visible. Labels use the short
 * time format below a day and the short date format from a day up, unless the base supplies
 * formats.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI.Native;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Xpf.Scheduling {
    public class FixedTimeScale : TimeScaleBase {
        public static readonly DependencyProperty ScaleProperty;

        static FixedTimeScale() {
            DependencyPropertyRegistrator<FixedTimeScale>.New()
                .Register(x => x.Scale, out ScaleProperty, TimeSpan.FromHours(1));
        }

        public FixedTimeScale() {
        }

        public FixedTimeScale(TimeSpan scale) {
            Scale = scale;
        }

        public TimeSpan Scale {
            get { return (TimeSpan) GetValue(ScaleProperty); }
            set { SetValue(ScaleProperty, value); }
        }

        protected override IEnumerable<string> ActualDisplayFormats {
            get { return base.ActualDisplayFormats ?? new[] { Scale < DateTimeHelper.DaySpan ? "{0:t}" : "{0:d}" }; }
        }

        protected override DateTimeRange GetTimeRange(DateTime date, out bool visible) {
            visible = true;
            // A negative scale is treated as zero.
            TimeSpan scale = Scale > TimeSpan.Zero ? Scale : TimeSpan.Zero;
            // Slots shorter than a day restart at each midnight, so the last slot of a day may be
            // cut short; longer slots run on one grid from DateTime.MinValue.
            if(scale >= DateTimeHelper.DaySpan) {
                DateTime longStart = date.Floor(scale);
                return new DateTimeRange(longStart, DateTimeHelper.AddTimeSpanWithoutOverfull(longStart, scale));
            }
            DateTime start = date.Floor(scale, date.Date);
            // Example: with a five-hour scale, a time of 22:00 falls in the slot starting at
            // 20:00, and its end of 01:00 is capped at the following midnight.
            DateTime end = DateTimeHelper.Min(DateTimeHelper.AddTimeSpanWithoutOverfull(start, scale), DateTimeHelper.AddTimeSpanWithoutOverfull(date.Date, DateTimeHelper.DaySpan));
            return new DateTimeRange(start, end);
        }
    }
}
