// Stand-in for the scheduling core's iCalendar object model: calendars, components and their properties.
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraScheduler.iCalendar.Components;
using DevExpress.XtraScheduler.iCalendar.Native;
using DevExpress.XtraScheduler.Internal;

namespace DevExpress.XtraScheduler.iCalendar {
	public class iCalendarContainer : List<VCalendar> {
	}
	public class iCalendarProperty {
		public iCalendarProperty(string name, string value) {
			Name = name.ToUpperInvariant();
			Value = value;
			Parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		}
		public string Name { get; private set; }
		public string Value { get; set; }
		public Dictionary<string, string> Parameters { get; private set; }
		public string Text { get { return iCalendarText.Unescape(Value); } }
		public string GetParameter(string name) {
			return DictionaryExt.Get(Parameters, name);
		}
	}
	public class iCalendarPropertyCollection : List<iCalendarProperty> {
		public iCalendarProperty this[string name] {
			get { return Find(p => p.Name == name.ToUpperInvariant()); }
		}
		public IEnumerable<iCalendarProperty> GetAll(string name) {
			return this.Where(p => p.Name == name.ToUpperInvariant());
		}
		public string GetText(string name) {
			iCalendarProperty p = this[name];
			return p != null ? p.Text : null;
		}
		public iCalendarProperty Add(string name, string value) {
			iCalendarProperty p = new iCalendarProperty(name, value);
			Add(p);
			return p;
		}
		public void AddText(string name, string text) {
			if(!string.IsNullOrEmpty(text))
				Add(name, iCalendarText.Escape(text));
		}
	}
}
namespace DevExpress.XtraScheduler.iCalendar.Components {
	public class iCalendarComponent {
		public iCalendarComponent(string name) {
			Name = name.ToUpperInvariant();
			Properties = new iCalendarPropertyCollection();
			Components = new List<iCalendarComponent>();
		}
		public string Name { get; private set; }
		public iCalendarPropertyCollection Properties { get; private set; }
		public List<iCalendarComponent> Components { get; private set; }
		public IEnumerable<iCalendarComponent> GetComponents(string name) {
			return Components.Where(c => c.Name == name);
		}
		internal static iCalendarComponent Create(string name) {
			switch(name.ToUpperInvariant()) {
				case VCalendar.TokenName: return new VCalendar();
				case VEvent.TokenName: return new VEvent();
				default: return new iCalendarComponent(name);
			}
		}
	}
	public class VCalendar : iCalendarComponent {
		public const string TokenName = "VCALENDAR";
		public VCalendar() : base(TokenName) {
		}
		public IEnumerable<VEvent> Events { get { return Components.OfType<VEvent>(); } }
	}
	public class VEvent : iCalendarComponent {
		public const string TokenName = "VEVENT";
		public VEvent() : base(TokenName) {
		}
		public string Uid { get { return Properties.GetText("UID"); } }
		public iCalendarProperty RecurrenceId { get { return Properties["RECURRENCE-ID"]; } }
	}
}
