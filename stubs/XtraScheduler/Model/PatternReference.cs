// Stand-in for the scheduling core's XML form that a stored occurrence keeps in place of recurrence info: the series id and the occurrence index.
using System.Globalization;
using System.Xml.Linq;
namespace DevExpress.XtraScheduler.Xml {
	public class PatternReference {
		const string ElementName = "PatternReference";
		public PatternReference(object id, int recurrenceIndex) {
			Id = id;
			RecurrenceIndex = recurrenceIndex;
		}
		public object Id { get; private set; }
		public int RecurrenceIndex { get; private set; }
		public string ToXml() {
			return new XElement(ElementName, new XAttribute("Id", Id), new XAttribute("RecurrenceIndex", RecurrenceIndex)).ToString(SaveOptions.DisableFormatting);
		}
		public static PatternReference FromXml(string xml) {
			XElement e = RecurrenceInfo.ParseElement(xml, ElementName);
			return e == null ? null : new PatternReference(RecurrenceInfo.ParseId(e), int.Parse((string)e.Attribute("RecurrenceIndex"), CultureInfo.InvariantCulture));
		}
	}
}
