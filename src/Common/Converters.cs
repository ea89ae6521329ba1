/*
 * Binding converters for scheduler editors: they convert between the scheduler's time zone and
 * UTC, turn recurrence types into localized text or visibility, and turn reminder spans into
 * DateTime values or readable text. Each MarkupExtension returns a new converter so XAML can use
 * it inline; the visibility extension copies its VisibleValue into the converter.
 */
using System;
using System.Data;
using System.Windows.Data;
using System.Windows.Markup;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Helpers;
using DevExpress.Xpf.Scheduling;
using DevExpress.Xpf.Scheduling.Native;
using DevExpress.Xpf.Utils;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
namespace DevExpress.Xpf.Scheduling.Common {
	public class DateTimeToUtcConverter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			var param = parameter as SchedulerMappingConverterParameter;
			// Without a SchedulerMappingConverterParameter that carries a Scheduler, the value
			// passes through untouched; otherwise value must be a DateTime.
			if(param == null || param.Scheduler == null)
				return value;
			var result = (DateTime)value;
			try {
				// Treats the value as wall-clock time in the scheduler's TimeZone; for example, an
				// Unspecified-kind 10:00 in a UTC+2 zone becomes 08:00. If the conversion throws,
				// as for a time in a daylight-saving gap or a Kind that disagrees with the zone,
				// the input is returned unchanged.
				result = TimeZoneInfo.ConvertTimeToUtc(result, param.Scheduler.TimeZone);
			}catch {
				return value;
			}
			return result;
		}
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			var param = parameter as SchedulerMappingConverterParameter;
			if(param == null || param.Scheduler == null)
				return value;
			var result = (DateTime)value;
			try {
				// Reverses Convert, turning UTC into the scheduler's local time; a Local-kind
				// input makes ConvertTimeFromUtc throw, and the input is then returned as it is.
				result = TimeZoneInfo.ConvertTimeFromUtc(result, param.Scheduler.TimeZone);
			}catch {
				return value;
			}
			return result;
		}
	}
	public class RecurrenceTypeToStringConverter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			if(value == null)
				return null;
			var recurrenceType = (RecurrenceType)value;
			switch(recurrenceType) {
				case RecurrenceType.Daily:
					return SchedulerLocalizer.GetString(SchedulerStringId.TextRecurrenceTypeDaily);
				case RecurrenceType.Hourly:
					return SchedulerLocalizer.GetString(SchedulerStringId.TextRecurrenceTypeHourly);
				case RecurrenceType.Minutely:
					return SchedulerLocalizer.GetString(SchedulerStringId.TextRecurrenceTypeMinutely);
				case RecurrenceType.Monthly:
					return SchedulerLocalizer.GetString(SchedulerStringId.TextRecurrenceTypeMonthly);
				case RecurrenceType.Weekly:
					return SchedulerLocalizer.GetString(SchedulerStringId.TextRecurrenceTypeWeekly);
				case RecurrenceType.Yearly:
					return SchedulerLocalizer.GetString(SchedulerStringId.TextRecurrenceTypeYearly);
				// Enum values not listed above become an empty string, and ConvertBack hands text
				// back as text, not as a RecurrenceType.
				default:
					return string.Empty;
			}
		}
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			return value;
		}
	}
	public class RecurrenceTypeToStringConverterExtension : MarkupExtension {
		public override object ProvideValue(IServiceProvider serviceProvider) {
			return new RecurrenceTypeToStringConverter();
		}
	}
	public class RecurrenceTypeToVisibilityConverter : IValueConverter {
		public RecurrenceType? VisibleValue { get; set; }
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			// VisibleValue takes precedence over the parameter, and the parameter counts only as a
			// boxed RecurrenceType; a plain string such as "Weekly" yields null, so the element
			// stays collapsed.
			RecurrenceType? visibleValue = VisibleValue ?? (parameter as RecurrenceType?);
			RecurrenceType? recurrenceType = value as RecurrenceType?;
			if(!recurrenceType.HasValue || !visibleValue.HasValue)
				return System.Windows.Visibility.Collapsed;
			return recurrenceType.Value == visibleValue.Value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
		}
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			throw new NotSupportedException();
		}
	}
	public class RecurrenceTypeToVisibilityConverterExtension : MarkupExtension {
		public RecurrenceType? VisibleValue { get; set; }
		public override object ProvideValue(IServiceProvider serviceProvider) {
			return new RecurrenceTypeToVisibilityConverter() { VisibleValue = VisibleValue };
		}
	}
	public class TimeSpanToDateTimeConverter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			if(!(value is TimeSpan))
				return null;
			// The span's ticks become a DateTime on the calendar's first day, so a 1h30m span
			// reads as 01:30; a negative span is out of range and the DateTime constructor throws.
			return new DateTime(((TimeSpan)value).Ticks);
		}
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			if(!(value is DateTime))
				return null;
			// Uses all ticks, including the date part, so only a value on that first day maps back
			// to a span shorter than a day.
			return TimeSpan.FromTicks(((DateTime)value).Ticks);
		}
	}
	public class TimeSpanToDateTimeConverterExtension : MarkupExtension {
		public override object ProvideValue(IServiceProvider serviceProvider) {
			return new TimeSpanToDateTimeConverter();
		}
	}
	public class TimeSpanToStringConverter : IValueConverter {
		private string NoneString { get { return SchedulerLocalizer.GetString(SchedulerStringId.Caption_NoneReminder); } }
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			if(!(value is TimeSpan))
				return NoneString;
			var ts = (TimeSpan)value;
			// TimeSpan.MinValue, like any value that isn't a TimeSpan, shows the localized
			// no-reminder caption.
			if(ts == TimeSpan.MinValue)
				return NoneString;
			return HumanReadableTimeSpanHelper.ToString(ts);
		}
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			return HumanReadableTimeSpanHelper.Parse(value.ToString());
		}
	}
	public class TimeSpanToStringConverterExtension : MarkupExtension {
		public override object ProvideValue(IServiceProvider serviceProvider) {
			return new TimeSpanToStringConverter();
		}
	}
}
