using System;
using System.Globalization;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling {
	public class TimeSpanRangeConverter : RangeTypeConverter<TimeSpanRange> {
		protected override TimeSpanRange Parse(string start, string end, CultureInfo culture) {
			return new TimeSpanRange(TimeSpan.Parse(start, culture), TimeSpan.Parse(end, culture));
		}
		protected override string Format(TimeSpanRange range, CultureInfo culture) {
			return Join(range.Start.ToString("c"), range.End.ToString("c"), culture);
		}
	}
}
