using System;
using System.ComponentModel;
using System.Globalization;

namespace DevExpress.Xpf.Scheduling {
	public class TimeZoneInfoTypeConverter : TypeConverter {
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
			return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
		}
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
			string id = value as string;
			if(id == null)
				return base.ConvertFrom(context, culture, value);
			return string.IsNullOrWhiteSpace(id) ? null : TimeZoneInfo.FindSystemTimeZoneById(id.Trim());
		}
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
			if(destinationType == typeof(string) && (value == null || value is TimeZoneInfo))
				return value == null ? string.Empty : ((TimeZoneInfo)value).Id;
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
