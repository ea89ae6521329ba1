// Stand-in for the scheduling core's iCalendar text layer: escaping, line folding, parsing and writing of content lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using DevExpress.XtraScheduler.iCalendar.Components;

namespace DevExpress.XtraScheduler.iCalendar.Native {
	/// <summary>
	/// Converts between iCalendar text and the component tree. Read joins lines starting with a
	/// space or tab onto the previous one, drops blank lines, splits each line into name,
	/// parameters and raw value, and nests components on a stack by BEGIN and END, throwing
	/// FormatException numbered by position among the joined lines. Write emits properties, quoting
	/// parameter values that hold a colon, semicolon or comma, then child components, folding lines
	/// at 75 UTF-8 octets without splitting surrogate pairs.
	/// </summary>
	public static class iCalendarText {
		const int MaxLineOctets = 75;
		public static string Escape(string text) {
			return text.Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\r", "\\n");
		}
		public static string Unescape(string value) {
			if(value == null || value.IndexOf('\\') < 0)
				return value;
			StringBuilder sb = new StringBuilder(value.Length);
			for(int i = 0; i < value.Length; i++) {
				char c = value[i];
				if(c == '\\' && i + 1 < value.Length) {
					c = value[++i];
					if(c == 'n' || c == 'N') {
						sb.Append(Environment.NewLine);
						continue;
					}
				}
				sb.Append(c);
			}
			return sb.ToString();
		}
		public static List<string> SplitList(string value) {
			List<string> result = new List<string>();
			StringBuilder sb = new StringBuilder();
			for(int i = 0; i < value.Length; i++) {
				if(value[i] == '\\' && i + 1 < value.Length)
					sb.Append(value[i]).Append(value[++i]);
				else if(value[i] == ',') {
					result.Add(Unescape(sb.ToString()));
					sb.Clear();
				} else
					sb.Append(value[i]);
			}
			result.Add(Unescape(sb.ToString()));
			return result;
		}
		public static void Write(TextWriter writer, iCalendarContainer calendars) {
			foreach(VCalendar calendar in calendars)
				Write(writer, calendar);
		}
		static void Write(TextWriter writer, iCalendarComponent component) {
			WriteLine(writer, "BEGIN:" + component.Name);
			foreach(iCalendarProperty p in component.Properties) {
				StringBuilder sb = new StringBuilder(p.Name);
				foreach(KeyValuePair<string, string> param in p.Parameters) {
					string v = param.Value;
					if(v.IndexOfAny(new[] { ':', ';', ',' }) >= 0)
						v = "\"" + v.Replace("\"", "") + "\"";
					sb.Append(';').Append(param.Key.ToUpperInvariant()).Append('=').Append(v);
				}
				WriteLine(writer, sb.Append(':').Append(p.Value).ToString());
			}
			foreach(iCalendarComponent child in component.Components)
				Write(writer, child);
			WriteLine(writer, "END:" + component.Name);
		}
		static void WriteLine(TextWriter writer, string line) {
			int octets = 0;
			for(int i = 0; i < line.Length; i++) {
				int length = char.IsHighSurrogate(line[i]) && i + 1 < line.Length ? 2 : 1;
				int size = Encoding.UTF8.GetByteCount(line.ToCharArray(i, length));
				if(octets + size > MaxLineOctets) {
					writer.Write("\r\n ");
					octets = 1;
				}
				writer.Write(line.ToCharArray(i, length));
				octets += size;
				i += length - 1;
			}
			writer.Write("\r\n");
		}
		public static void Read(TextReader reader, iCalendarContainer calendars) {
			List<string> lines = new List<string>();
			string line;
			while((line = reader.ReadLine()) != null) {
				if(line.Length > 0 && (line[0] == ' ' || line[0] == '\t') && lines.Count > 0)
					lines[lines.Count - 1] += line.Substring(1);
				else if(line.Trim().Length > 0)
					lines.Add(line);
			}
			Stack<iCalendarComponent> stack = new Stack<iCalendarComponent>();
			for(int i = 0; i < lines.Count; i++) {
				iCalendarProperty p = ParseLine(lines[i], i + 1);
				if(p.Name == "BEGIN") {
					iCalendarComponent component = iCalendarComponent.Create(p.Value.Trim());
					if(stack.Count > 0)
						stack.Peek().Components.Add(component);
					else if(component is VCalendar)
						calendars.Add((VCalendar)component);
					else
						throw Error(i + 1, "a component outside VCALENDAR");
					stack.Push(component);
				} else if(p.Name == "END") {
					if(stack.Count == 0 || stack.Peek().Name != p.Value.Trim().ToUpperInvariant())
						throw Error(i + 1, "an unmatched END");
					stack.Pop();
				} else if(stack.Count == 0)
					throw Error(i + 1, "a property outside VCALENDAR");
				else
					stack.Peek().Properties.Add(p);
			}
			if(stack.Count > 0)
				throw Error(lines.Count, stack.Peek().Name + " is not closed");
			if(calendars.Count == 0)
				throw Error(0, "no VCALENDAR");
		}
		static iCalendarProperty ParseLine(string line, int number) {
			int i = line.IndexOfAny(new[] { ';', ':' });
			if(i <= 0)
				throw Error(number, "a line without a name and value");
			iCalendarProperty p = new iCalendarProperty(line.Substring(0, i), null);
			while(line[i] == ';') {
				int eq = line.IndexOf('=', i);
				if(eq < 0)
					throw Error(number, "a parameter without a value");
				string name = line.Substring(i + 1, eq - i - 1);
				StringBuilder value = new StringBuilder();
				bool quoted = false;
				for(i = eq + 1; i < line.Length && (quoted || (line[i] != ';' && line[i] != ':')); i++) {
					if(line[i] == '"')
						quoted = !quoted;
					else
						value.Append(line[i]);
				}
				if(i >= line.Length)
					throw Error(number, "a line without a value");
				p.Parameters[name] = value.ToString();
			}
			p.Value = line.Substring(i + 1);
			return p;
		}
		static FormatException Error(int line, string what) {
			return new FormatException(string.Format(CultureInfo.InvariantCulture, "Malformed iCalendar data at line {0}: {1}.", line, what));
		}
	}
}
