/*
 * Converts date ranges to and from text written as two culture-formatted dates joined by the
 * culture's list separator. RangeTypeConverter does the splitting and joining, and subclasses
 * supply Parse and Format for one range type.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling {
	public class DateTimeRangeTypeConverter : RangeTypeConverter<DateTimeRange> {
		protected override DateTimeRange Parse(string start, string end, CultureInfo culture) {
			return new DateTimeRange(DateTime.Parse(start, culture), DateTime.Parse(end, culture));
		}
		protected override string Format(DateTimeRange range, CultureInfo culture) {
			return Join(range.Start.ToString(culture), range.End.ToString(culture), culture);
		}
	}
	public abstract class RangeTypeConverter<T> : TypeConverter {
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
			// The text must split into exactly two parts. In the invariant culture, whose list
			// separator is a comma, "start, end" parses, while text with no separator or with
			// extra separators throws FormatException.
			string[] parts = text.Split(new[] { Separator(culture) }, StringSplitOptions.None);
			if(parts.Length != 2)
				throw new FormatException(string.Format("'{0}' is not a range: expected a start and an end separated by '{1}'.", text, Separator(culture)));
			return Parse(parts[0].Trim(), parts[1].Trim(), culture);
		}
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
			// Values of any other type, and conversions to anything but string, go to the base
			// converter.
			if(destinationType == typeof(string) && value is T)
				return Format((T)value, culture);
			return base.ConvertTo(context, culture, value, destinationType);
		}
		protected abstract T Parse(string start, string end, CultureInfo culture);
		protected abstract string Format(T range, CultureInfo culture);
		/// <summary>
		/// Adds a space after the separator; ConvertFrom trims both parts, so formatted text parses
		/// back.
		/// </summary>
		protected static string Join(string start, string end, CultureInfo culture) {
			return start + Separator(culture) + " " + end;
		}
		static string Separator(CultureInfo culture) {
			// A null culture falls back to the current culture.
			return (culture ?? CultureInfo.CurrentCulture).TextInfo.ListSeparator;
		}
	}
}
