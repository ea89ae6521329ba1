using System;
using System.ComponentModel;
using System.Globalization;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling {
	public class DateTimeRangeTypeConverter : TypeConverter {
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
			return new DateTimeRange(DateTime.Parse(parts[0], culture), DateTime.Parse(parts[1], culture));
		}
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
			if(destinationType == typeof(string) && value is DateTimeRange) {
				DateTimeRange range = (DateTimeRange)value;
				return RangeText.Join(range.Start.ToString(culture), range.End.ToString(culture), culture);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
	static class RangeText {
		static string Separator(CultureInfo culture) {
			return (culture ?? CultureInfo.CurrentCulture).TextInfo.ListSeparator;
		}
		internal static string[] Split(string text, CultureInfo culture) {
			string[] parts = text.Split(new[] { Separator(culture) }, StringSplitOptions.None);
			if(parts.Length != 2)
				throw new FormatException(string.Format("'{0}' is not a range: expected a start and an end separated by '{1}'.", text, Separator(culture)));
			return new[] { parts[0].Trim(), parts[1].Trim() };
		}
		internal static string Join(string start, string end, CultureInfo culture) {
			return start + Separator(culture) + " " + end;
		}
	}
}
