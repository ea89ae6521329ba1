/*
 * Lets XAML markup request localized text by StringId, resolved when the markup is evaluated.
 */
using System;
using System.Windows.Markup;
namespace DevExpress.Xpf.Scheduling.Common {
	public class SchedulerLocalizerExtension : MarkupExtension {
		public SchedulerStringId StringId { get; set; }
		public override object ProvideValue(IServiceProvider serviceProvider) {
			return SchedulerLocalizer.GetString(StringId);
		}
	}
}
