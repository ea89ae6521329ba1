/*
 * Converts between strings and Mapping for XAML and designers. A string becomes a Mapping through
 * Mapping's conversion operator, and a Mapping becomes its FieldName. Other source types go to the
 * base converter. Converting any value that is not a Mapping, including null, to string gives an
 * empty string.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace DevExpress.Xpf.Scheduling.Common {
	public class MappingConverter : TypeConverter {
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
			return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
		}
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
			string fieldName = value as string;
			if(fieldName != null)
				return (Mapping)fieldName;
			return base.ConvertFrom(context, culture, value);
		}
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
			if(destinationType == typeof(string)) {
				Mapping mapping = value as Mapping;
				return mapping == null ? string.Empty : mapping.FieldName;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
