using System;
using System.ComponentModel;
using System.Globalization;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling {
	public class TimeSpanRangeConverter : TypeConverter {
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
			return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
		}
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
			string text = value as string;
			if(text == null)
				return base.ConvertFrom(context, culture, value);
			string[] parts = RangeText.Split(text, culture);
			return new TimeSpanRange(TimeSpan.Parse(parts[0], culture), TimeSpan.Parse(parts[1], culture));
		}
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
			if(destinationType == typeof(string) && value is TimeSpanRange) {
				TimeSpanRange range = (TimeSpanRange)value;
				return RangeText.Join(range.Start.ToString("c"), range.End.ToString("c"), culture);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
