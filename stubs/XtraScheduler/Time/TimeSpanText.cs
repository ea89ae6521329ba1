// Stand-in for the scheduling core's helpers that turn times and time spans into text and back.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace DevExpress.XtraScheduler.Native {
	public static class DateTimeFormatHelper {
		public static string DateToShortTimeString(DateTime date) {
			return date.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern, CultureInfo.CurrentCulture);
		}
	}
	public static class HumanReadableTimeSpanHelper {
		static readonly KeyValuePair<string, TimeSpan>[] units = {
			new KeyValuePair<string, TimeSpan>("week", TimeSpan.FromDays(7)),
			new KeyValuePair<string, TimeSpan>("day", TimeSpan.FromDays(1)),
			new KeyValuePair<string, TimeSpan>("hour", TimeSpan.FromHours(1)),
			new KeyValuePair<string, TimeSpan>("minute", TimeSpan.FromMinutes(1)),
			new KeyValuePair<string, TimeSpan>("second", TimeSpan.FromSeconds(1))
		};
		public static string ToString(TimeSpan value) {
			if(value == TimeSpan.Zero)
				return "0 minutes";
			List<string> parts = new List<string>();
			long ticks = Math.Abs(value.Ticks);
			foreach(KeyValuePair<string, TimeSpan> unit in units) {
				long count = ticks / unit.Value.Ticks;
				if(count == 0)
					continue;
				parts.Add(string.Format(CultureInfo.CurrentCulture, "{0} {1}{2}", count, unit.Key, count == 1 ? "" : "s"));
				ticks -= count * unit.Value.Ticks;
			}
			string result = string.Join(" ", parts);
			return value < TimeSpan.Zero ? "-" + result : result;
		}
		public static TimeSpan Parse(string text) {
			TimeSpan plain;
			if(TimeSpan.TryParse(text, CultureInfo.CurrentCulture, out plain))
				return plain;
			string[] words = text.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			bool negative = words.Length > 0 && words[0].StartsWith("-");
			if(negative)
				words[0] = words[0].Substring(1);
			if(words.Length == 0 || words.Length % 2 != 0)
				throw new FormatException(text);
			TimeSpan result = TimeSpan.Zero;
			for(int i = 0; i < words.Length; i += 2) {
				double count = double.Parse(words[i], NumberStyles.Float, CultureInfo.CurrentCulture);
				string name = words[i + 1].ToLowerInvariant().TrimEnd('s');
				int index = Array.FindIndex(units, u => u.Key == name);
				if(index < 0)
					throw new FormatException(text);
				result += TimeSpan.FromTicks((long)(count * units[index].Value.Ticks));
			}
			return negative ? result.Negate() : result;
		}
	}
}
