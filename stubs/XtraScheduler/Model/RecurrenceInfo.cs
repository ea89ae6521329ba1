// Stand-in for the scheduling core's recurrence rule of an appointment series and its XML form.
using System;
using System.Globalization;
using System.Xml.Linq;
namespace DevExpress.XtraScheduler {
	public enum RecurrenceRange { NoEndDate, OccurrenceCount, EndByDate }
	public enum WeekOfMonth { None, First, Second, Third, Fourth, Last }
	public interface IRecurrenceInfo {
		object Id { get; }
		RecurrenceType Type { get; set; }
		DateTime Start { get; set; }
		DateTime End { get; set; }
		RecurrenceRange Range { get; set; }
		int OccurrenceCount { get; set; }
		int Periodicity { get; set; }
		WeekDays WeekDays { get; set; }
		int DayNumber { get; set; }
		WeekOfMonth WeekOfMonth { get; set; }
		int Month { get; set; }
	}
	public class RecurrenceInfo : IRecurrenceInfo {
		const string ElementName = "RecurrenceInfo";
		const string DateFormat = "yyyy-MM-ddTHH:mm:ss.FFFFFFF";
		public RecurrenceInfo() : this(Guid.NewGuid()) {
		}
		public RecurrenceInfo(object id) {
			Id = id;
			Periodicity = 1;
			OccurrenceCount = 1;
			DayNumber = 1;
			Month = 1;
			WeekDays = WeekDays.Monday;
		}
		public object Id { get; private set; }
		public RecurrenceType Type { get; set; }
		public DateTime Start { get; set; }
		public DateTime End { get; set; }
		public RecurrenceRange Range { get; set; }
		public int OccurrenceCount { get; set; }
		public int Periodicity { get; set; }
		public WeekDays WeekDays { get; set; }
		public int DayNumber { get; set; }
		public WeekOfMonth WeekOfMonth { get; set; }
		public int Month { get; set; }
		public string ToXml() {
			return new XElement(ElementName,
				new XAttribute("Id", Id),
				new XAttribute("Type", Type),
				new XAttribute("Start", Start.ToString(DateFormat, CultureInfo.InvariantCulture)),
				new XAttribute("End", End.ToString(DateFormat, CultureInfo.InvariantCulture)),
				new XAttribute("Range", Range),
				new XAttribute("OccurrenceCount", OccurrenceCount),
				new XAttribute("Periodicity", Periodicity),
				new XAttribute("WeekDays", WeekDays),
				new XAttribute("DayNumber", DayNumber),
				new XAttribute("WeekOfMonth", WeekOfMonth),
				new XAttribute("Month", Month)).ToString(SaveOptions.DisableFormatting);
		}
		public static RecurrenceInfo FromXml(string xml) {
			XElement e = ParseElement(xml, ElementName);
			if(e == null)
				return null;
			RecurrenceInfo info = new RecurrenceInfo(ParseId(e));
			info.Type = ParseEnum<RecurrenceType>(e, "Type");
			info.Start = ParseDate(e, "Start");
			info.End = ParseDate(e, "End");
			info.Range = ParseEnum<RecurrenceRange>(e, "Range");
			info.OccurrenceCount = (int)e.Attribute("OccurrenceCount");
			info.Periodicity = (int)e.Attribute("Periodicity");
			info.WeekDays = ParseEnum<WeekDays>(e, "WeekDays");
			info.DayNumber = (int)e.Attribute("DayNumber");
			info.WeekOfMonth = ParseEnum<WeekOfMonth>(e, "WeekOfMonth");
			info.Month = (int)e.Attribute("Month");
			return info;
		}
		internal static XElement ParseElement(string xml, string name) {
			if(string.IsNullOrEmpty(xml))
				return null;
			XElement e = XElement.Parse(xml);
			return e.Name == name ? e : null;
		}
		internal static object ParseId(XElement e) {
			string id = (string)e.Attribute("Id");
			Guid guid;
			return Guid.TryParse(id, out guid) ? (object)guid : id;
		}
		static T ParseEnum<T>(XElement e, string name) {
			return (T)Enum.Parse(typeof(T), (string)e.Attribute(name));
		}
		static DateTime ParseDate(XElement e, string name) {
			return DateTime.ParseExact((string)e.Attribute(name), DateFormat, CultureInfo.InvariantCulture);
		}
	}
}
