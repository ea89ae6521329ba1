/*
 * XAML markup extension that builds a TimeSpanRange from its Start and End properties each time
 * the markup is evaluated.
 */
using DevExpress.Mvvm;
using System;
using System.Windows.Markup;

namespace DevExpress.Xpf.Scheduling.Common {
	public class TimeSpanRangeExtension : MarkupExtension {
		public TimeSpan Start { get; set; }
		public TimeSpan End { get; set; }
		public override object ProvideValue(IServiceProvider serviceProvider) {
			return new TimeSpanRange(Start, End);
		}
	}
}
