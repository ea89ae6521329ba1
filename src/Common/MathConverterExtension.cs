/*
 * A XAML markup extension that creates a new MathConverter each time a value is provided, with
 * Type copied from the extension.
 */
using System;
using System.Windows.Markup;
namespace DevExpress.Xpf.Scheduling.Common {
	public class MathConverterExtension : MarkupExtension {
		public MathConverter.OperationType? Type { get; set; }
		public override object ProvideValue(IServiceProvider serviceProvider) {
			return new MathConverter { Type = Type };
		}
	}
}
