using System;
using System.Collections.Generic;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI.Native;

namespace DevExpress.Xpf.Scheduling {
    public class TimeScaleDay : TimeScaleBase {
        static TimeScaleDay() {
            DependencyPropertyRegistrator<TimeScaleDay>.New()
            .OverrideMetadata(CaptionProperty, "Day")
            .OverrideMetadata(DescriptionProperty, "Day");
        }

        protected override IEnumerable<string> ActualDisplayFormats {
            get { return base.ActualDisplayFormats ?? new[] { "{0:dddd, MMMM d}", "{0:d}" }; }
        }

        protected override DateTimeRange GetTimeRange(DateTime date, out bool visible) {
            visible = true;
            DateTime start = date.Date;
            DateTime end = start < DateTime.MaxValue.Date ? start.AddDays(1) : DateTime.MaxValue;
            return new DateTimeRange(start, end);
        }
    }
}
