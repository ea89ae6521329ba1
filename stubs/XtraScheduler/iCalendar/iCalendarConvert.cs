// Stand-in for the scheduling core's iCalendar value conversions: dates, durations, offsets, recurrence rules and time zones.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DevExpress.XtraScheduler.iCalendar.Components;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.XtraScheduler.iCalendar.Native {
	public static class iCalendarConvert {
		const string DateTimeFormat = "yyyyMMdd'T'HHmmss";
		const string DateFormat = "yyyyMMdd";
		static readonly string[] dayCodes = { "SU", "MO", "TU", "WE", "TH", "FR", "SA" };
		static readonly Regex durationRegex = new Regex(@"^([+-])?P(?:(\d+)W)?(?:(\d+)D)?(?:T(?:(\d+)H)?(?:(\d+)M)?(?:(\d+)S)?)?$");
		static readonly Regex byDayRegex = new Regex(@"^([+-]?\d+)?(SU|MO|TU|WE|TH|FR|SA)$");
		static CultureInfo Invariant { get { return CultureInfo.InvariantCulture; } }
		public static string FormatDateTime(DateTime value) {
			return value.ToString(DateTimeFormat, Invariant);
		}
		public static string FormatDate(DateTime value) {
			return value.ToString(DateFormat, Invariant);
		}
		public static DateTime ParseDateTime(string value, out bool isUtc, out bool isDate) {
			value = value.Trim();
			isUtc = value.EndsWith("Z", StringComparison.OrdinalIgnoreCase);
			isDate = value.Length == DateFormat.Length;
			string text = isUtc ? value.Substring(0, value.Length - 1) : value;
			return DateTime.ParseExact(text, isDate ? DateFormat : DateTimeFormat, Invariant);
		}
		public static string FormatDuration(TimeSpan span) {
			StringBuilder sb = new StringBuilder(span < TimeSpan.Zero ? "-P" : "P");
			span = span.Duration();
			if(span.Days > 0)
				sb.Append(span.Days).Append('D');
			if(span.Ticks % TimeSpan.TicksPerDay != 0 || span == TimeSpan.Zero) {
				sb.Append('T');
				if(span.Hours > 0)
					sb.Append(span.Hours).Append('H');
				if(span.Minutes > 0 || span.TotalMinutes < 1 && span.Seconds == 0)
					sb.Append(span.Minutes).Append('M');
				if(span.Seconds > 0)
					sb.Append(span.Seconds).Append('S');
			}
			return sb.ToString();
		}
		public static TimeSpan ParseDuration(string value) {
			Match m = durationRegex.Match(value.Trim());
			if(!m.Success)
				throw new FormatException("Invalid iCalendar duration: " + value);
			Func<int, int> part = i => m.Groups[i].Success ? int.Parse(m.Groups[i].Value, Invariant) : 0;
			TimeSpan result = new TimeSpan(part(2) * 7 + part(3), part(4), part(5), part(6));
			return m.Groups[1].Value == "-" ? result.Negate() : result;
		}
		public static string FormatOffset(TimeSpan offset) {
			return (offset < TimeSpan.Zero ? "-" : "+") + offset.Duration().ToString("hhmm", Invariant);
		}
		public static TimeSpan ParseOffset(string value) {
			value = value.Trim();
			TimeSpan result = new TimeSpan(int.Parse(value.Substring(1, 2), Invariant), int.Parse(value.Substring(3, 2), Invariant), value.Length >= 7 ? int.Parse(value.Substring(5, 2), Invariant) : 0);
			return value[0] == '-' ? result.Negate() : result;
		}
		public static Dictionary<string, string> SplitRule(string rule) {
			Dictionary<string, string> result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach(string part in rule.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)) {
				int eq = part.IndexOf('=');
				if(eq <= 0)
					throw new FormatException("Invalid iCalendar recurrence rule: " + rule);
				result[part.Substring(0, eq).Trim()] = part.Substring(eq + 1).Trim().ToUpperInvariant();
			}
			return result;
		}
		public static string FormatRule(IRecurrenceInfo info, string until) {
			StringBuilder sb = new StringBuilder("FREQ=").Append(info.Type.ToString().ToUpperInvariant());
			if(info.Periodicity > 1)
				sb.Append(";INTERVAL=").Append(info.Periodicity);
			if(info.Type == RecurrenceType.Weekly)
				sb.Append(";BYDAY=").Append(FormatDays(info.WeekDays)).Append(";WKST=SU");
			else if(info.Type == RecurrenceType.Monthly || info.Type == RecurrenceType.Yearly) {
				if(info.Type == RecurrenceType.Yearly)
					sb.Append(";BYMONTH=").Append(info.Month);
				if(info.WeekOfMonth == WeekOfMonth.None)
					sb.Append(";BYMONTHDAY=").Append(info.DayNumber);
				else
					sb.Append(";BYDAY=").Append(FormatDays(info.WeekDays)).Append(";BYSETPOS=").Append(info.WeekOfMonth == WeekOfMonth.Last ? -1 : (int)info.WeekOfMonth);
			}
			if(info.Range == RecurrenceRange.OccurrenceCount)
				sb.Append(";COUNT=").Append(info.OccurrenceCount);
			else if(info.Range == RecurrenceRange.EndByDate)
				sb.Append(";UNTIL=").Append(until);
			return sb.ToString();
		}
		public static void ParseRule(string rule, IRecurrenceInfo info, Func<string, DateTime> parseUntil) {
			Dictionary<string, string> parts = SplitRule(rule);
			string value;
			RecurrenceType type;
			if(!parts.TryGetValue("FREQ", out value) || !Enum.TryParse(value, true, out type) || !Enum.IsDefined(typeof(RecurrenceType), type))
				throw new FormatException("Unsupported iCalendar recurrence rule: " + rule);
			WeekDays days = 0;
			int position = 0;
			if(parts.TryGetValue("BYDAY", out value))
				foreach(string day in value.Split(',')) {
					Match m = byDayRegex.Match(day.Trim());
					if(!m.Success)
						throw new FormatException("Invalid BYDAY in iCalendar recurrence rule: " + rule);
					days |= ((DayOfWeek)Array.IndexOf(dayCodes, m.Groups[2].Value)).ToWeekDays();
					if(m.Groups[1].Success)
						position = int.Parse(m.Groups[1].Value, Invariant);
				}
			if(parts.TryGetValue("BYSETPOS", out value))
				position = int.Parse(value.Split(',')[0], Invariant);
			if(type == RecurrenceType.Daily && days != 0 && !parts.ContainsKey("INTERVAL"))
				type = RecurrenceType.Weekly;
			info.Type = type;
			info.Periodicity = parts.TryGetValue("INTERVAL", out value) ? Math.Max(1, int.Parse(value, Invariant)) : 1;
			info.WeekDays = days != 0 ? days : info.Start.DayOfWeek.ToWeekDays();
			info.WeekOfMonth = days == 0 || position == 0 ? WeekOfMonth.None : position < 0 || position > 4 ? WeekOfMonth.Last : (WeekOfMonth)position;
			info.DayNumber = parts.TryGetValue("BYMONTHDAY", out value) ? int.Parse(value.Split(',')[0], Invariant) : info.Start.Day;
			info.Month = parts.TryGetValue("BYMONTH", out value) ? int.Parse(value.Split(',')[0], Invariant) : info.Start.Month;
			if(parts.TryGetValue("COUNT", out value)) {
				info.Range = RecurrenceRange.OccurrenceCount;
				info.OccurrenceCount = int.Parse(value, Invariant);
			} else if(parts.TryGetValue("UNTIL", out value)) {
				info.Range = RecurrenceRange.EndByDate;
				info.End = parseUntil(value);
			} else
				info.Range = RecurrenceRange.NoEndDate;
		}
		static string FormatDays(WeekDays days) {
			return string.Join(",", DateTimeHelper.ToDayOfWeeks(days).Select(d => dayCodes[(int)d]));
		}
		public static iCalendarComponent CreateTimeZone(TimeZoneInfo zone, int year) {
			iCalendarComponent result = new iCalendarComponent("VTIMEZONE");
			result.Properties.Add("TZID", zone.Id);
			TimeSpan std = zone.BaseUtcOffset;
			TimeZoneInfo.AdjustmentRule rule = zone.GetAdjustmentRules().FirstOrDefault(r => r.DateStart.Year <= year && r.DateEnd.Year >= year && r.DaylightDelta != TimeSpan.Zero);
			if(rule == null)
				result.Components.Add(CreateObservance("STANDARD", std, std, null));
			else {
				result.Components.Add(CreateObservance("STANDARD", std + rule.DaylightDelta, std, rule.DaylightTransitionEnd));
				result.Components.Add(CreateObservance("DAYLIGHT", std, std + rule.DaylightDelta, rule.DaylightTransitionStart));
			}
			return result;
		}
		static iCalendarComponent CreateObservance(string name, TimeSpan from, TimeSpan to, TimeZoneInfo.TransitionTime? transition) {
			iCalendarComponent result = new iCalendarComponent(name);
			DateTime time = transition.HasValue ? transition.Value.TimeOfDay : DateTime.MinValue;
			result.Properties.Add("DTSTART", FormatDateTime(new DateTime(1601, 1, 1) + time.TimeOfDay));
			result.Properties.Add("TZOFFSETFROM", FormatOffset(from));
			result.Properties.Add("TZOFFSETTO", FormatOffset(to));
			if(transition.HasValue) {
				TimeZoneInfo.TransitionTime t = transition.Value;
				string day = t.IsFixedDateRule ? "BYMONTHDAY=" + t.Day : "BYDAY=" + (t.Week >= 5 ? -1 : t.Week) + dayCodes[(int)t.DayOfWeek];
				result.Properties.Add("RRULE", "FREQ=YEARLY;BYMONTH=" + t.Month + ";" + day);
			}
			return result;
		}
		public static TimeZoneInfo ReadTimeZone(iCalendarComponent timeZone) {
			string id = timeZone.Properties.GetText("TZID");
			iCalendarComponent std = timeZone.GetComponents("STANDARD").FirstOrDefault();
			iCalendarComponent daylight = timeZone.GetComponents("DAYLIGHT").FirstOrDefault();
			if(std == null && daylight == null)
				return null;
			TimeSpan offset = ParseOffset(std != null ? std.Properties["TZOFFSETTO"].Value : daylight.Properties["TZOFFSETFROM"].Value);
			TimeZoneInfo.TransitionTime? start = daylight != null ? ReadTransition(daylight) : null;
			TimeZoneInfo.TransitionTime? end = std != null ? ReadTransition(std) : null;
			if(start == null || end == null)
				return TimeZoneInfo.CreateCustomTimeZone(id, offset, id, id);
			TimeSpan delta = ParseOffset(daylight.Properties["TZOFFSETTO"].Value) - offset;
			TimeZoneInfo.AdjustmentRule rule = TimeZoneInfo.AdjustmentRule.CreateAdjustmentRule(DateTime.MinValue.Date, DateTime.MaxValue.Date, delta, start.Value, end.Value);
			return TimeZoneInfo.CreateCustomTimeZone(id, offset, id, id, id, new[] { rule });
		}
		static TimeZoneInfo.TransitionTime? ReadTransition(iCalendarComponent observance) {
			iCalendarProperty rrule = observance.Properties["RRULE"];
			if(rrule == null)
				return null;
			Dictionary<string, string> parts = SplitRule(rrule.Value);
			bool isUtc, isDate;
			DateTime time = new DateTime(1, 1, 1) + ParseDateTime(observance.Properties["DTSTART"].Value, out isUtc, out isDate).TimeOfDay;
			string month, value;
			if(!parts.TryGetValue("BYMONTH", out month))
				return null;
			if(parts.TryGetValue("BYMONTHDAY", out value))
				return TimeZoneInfo.TransitionTime.CreateFixedDateRule(time, int.Parse(month, Invariant), int.Parse(value, Invariant));
			Match m = parts.TryGetValue("BYDAY", out value) ? byDayRegex.Match(value) : Match.Empty;
			if(!m.Success || !m.Groups[1].Success)
				return null;
			int week = int.Parse(m.Groups[1].Value, Invariant);
			return TimeZoneInfo.TransitionTime.CreateFloatingDateRule(time, int.Parse(month, Invariant), week < 0 || week > 5 ? 5 : week, (DayOfWeek)Array.IndexOf(dayCodes, m.Groups[2].Value));
		}
	}
}
