/*
 * Markup extension that returns a new list of reminder spans, with TimeSpan.MinValue first and
 * then every value from ReminderTimeSpans.ReminderTimeSpanValues, in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Markup;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Xpf.Scheduling.Common {
	public class DefaultReminderSpansExtension : MarkupExtension {
		public override object ProvideValue(IServiceProvider serviceProvider) {
			var result = new List<TimeSpan>();
			result.Add(TimeSpan.MinValue);
			result.AddRange(ReminderTimeSpans.ReminderTimeSpanValues);
			return result;
		}
	}
}
