// Stand-in for the scheduling core's time zone engine: conversions between the scheduler's time zone and others.
using System;

namespace DevExpress.XtraScheduler.Native {
	public class TimeZoneEngineBase {
		public static TimeZoneInfo Local { get { return TimeZoneInfo.Local; } }
		public static DateTime ConvertTime(DateTime dateTime, TimeZoneInfo sourceTimeZone, TimeZoneInfo destinationTimeZone) {
			if(sourceTimeZone == null || destinationTimeZone == null || sourceTimeZone.Equals(destinationTimeZone))
				return dateTime;
			DateTime unspecified = DateTime.SpecifyKind(dateTime, DateTimeKind.Unspecified);
			// Times that the source zone skips, or that would leave the calendar, are kept as they are.
			if(sourceTimeZone.IsInvalidTime(unspecified))
				return dateTime;
			long utcTicks = unspecified.Ticks - sourceTimeZone.GetUtcOffset(unspecified).Ticks;
			if(!IsValidTicks(utcTicks))
				return dateTime;
			long resultTicks = utcTicks + destinationTimeZone.GetUtcOffset(new DateTime(utcTicks, DateTimeKind.Utc)).Ticks;
			return IsValidTicks(resultTicks) ? new DateTime(resultTicks) : dateTime;
		}
		static bool IsValidTicks(long ticks) {
			return ticks >= DateTime.MinValue.Ticks && ticks <= DateTime.MaxValue.Ticks;
		}
	}
	public class TimeZoneEngine : TimeZoneEngineBase {
		TimeZoneInfo operationTimeZone = Local;
		public TimeZoneInfo OperationTimeZone {
			get { return operationTimeZone; }
			set { operationTimeZone = value ?? Local; }
		}
		public DateTime FromOperationTime(DateTime dateTime, string timeZoneId) {
			return ConvertTime(dateTime, operationTimeZone, FindTimeZone(timeZoneId));
		}
		public DateTime ToOperationTime(DateTime dateTime, string timeZoneId) {
			return ConvertTime(dateTime, FindTimeZone(timeZoneId), operationTimeZone);
		}
		static TimeZoneInfo FindTimeZone(string timeZoneId) {
			if(string.IsNullOrEmpty(timeZoneId))
				return Local;
			try {
				return TimeZoneInfo.FindSystemTimeZoneById(timeZoneId);
			} catch(TimeZoneNotFoundException) {
				return Local;
			} catch(InvalidTimeZoneException) {
				return Local;
			}
		}
	}
}
