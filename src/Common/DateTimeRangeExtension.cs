/*
 * XAML markup extension that builds a DateTimeRange from its Start and End properties each time
 * the markup is evaluated.
 */
using DevExpress.Mvvm;
using System;
using System.Windows.Markup;

namespace DevExpress.Xpf.Scheduling.Common {
	public class DateTimeRangeExtension : MarkupExtension{
		public DateTime Start { get; set; }
		public DateTime End { get; set; }
	   public override object ProvideValue(IServiceProvider serviceProvider) {
			return new DateTimeRange(Start, End);
	   }
	}
}
