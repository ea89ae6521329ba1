/*
 * A XAML markup extension that copies its three settings into a new Mapping each time its value is
 * requested.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;
using DevExpress.XtraScheduler;
namespace DevExpress.Xpf.Scheduling {
	public class MappingExtension : MarkupExtension {
		public string FieldName { get; set; }
		public IValueConverter Converter { get; set; }
		public MappingConversionBehavior ConversionBehavior { get; set; }
		public MappingExtension() {}
		public MappingExtension(string fieldName) {
			FieldName = fieldName;
		}
		public override object ProvideValue(IServiceProvider serviceProvider) {
			// Unlike the implicit string conversion, an empty FieldName still produces a Mapping
			// object here.
			return new Mapping() { FieldName = FieldName, Converter = Converter, ConversionBehavior = ConversionBehavior };
		}
	}
}
