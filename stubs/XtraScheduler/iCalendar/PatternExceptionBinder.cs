// Stand-in for the scheduling core's pairing of imported recurring series with their changed and deleted occurrences.
using System;
using System.Collections.Generic;
using DevExpress.XtraScheduler.iCalendar.Components;
using DevExpress.XtraScheduler.Internal;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.XtraScheduler.iCalendar.Native {
	public abstract class PatternExceptionBinder {
		readonly Dictionary<string, Appointment> patterns = new Dictionary<string, Appointment>(StringComparer.Ordinal);
		public void RegisterAppointmentPattern(VEvent ev, Appointment pattern) {
			if(ev.Uid != null)
				patterns[ev.Uid] = pattern;
		}
		public Appointment FindPattern(string uid) {
			return uid == null ? null : DictionaryExt.Get(patterns, uid);
		}
		protected internal abstract void RegisterException(Appointment pattern, Appointment exception);
	}
	public abstract class PatternExceptionCreator {
		protected abstract Appointment CreateAppointment();
		protected abstract Appointment CreatePatternExceptionCore(Appointment pattern, int index);
		public Appointment CreatePatternException(Appointment pattern, int index, AppointmentType type) {
			Appointment result = CreatePatternExceptionCore(pattern, index);
			result.Type = type;
			DateTime start = OccurrenceCalculator.GetOccurrenceStart(pattern.RecurrenceInfo, index);
			result.AllDay = pattern.AllDay;
			result.Start = start;
			result.End = start + (pattern.End - pattern.Start);
			foreach(object id in pattern.ResourceIds)
				result.ResourceIds.Add(id);
			return result;
		}
		// An instance whose series is not in the file gets a series of its own with that one occurrence.
		public Appointment CreateSingleOccurrencePattern(DateTime start) {
			Appointment result = CreateAppointment();
			IRecurrenceInfo info = result.RecurrenceInfo;
			info.Start = start;
			info.Type = RecurrenceType.Daily;
			info.Periodicity = 1;
			info.Range = RecurrenceRange.OccurrenceCount;
			info.OccurrenceCount = 1;
			return result;
		}
	}
	public class iCalendarCustomFieldExchangeHelper {
		readonly string prefix;
		public iCalendarCustomFieldExchangeHelper(string customPropertyIdentifier) {
			prefix = "X-" + customPropertyIdentifier.ToUpperInvariant() + "-";
		}
		public string GetPropertyName(string name) {
			return prefix + name.ToUpperInvariant();
		}
		public void ExportCustomFields(CustomFieldCollection customFields, iCalendarPropertyCollection properties) {
			foreach(string name in customFields.Names)
				if(customFields[name] != null)
					properties.AddText(GetPropertyName(name), Convert.ToString(customFields[name], System.Globalization.CultureInfo.InvariantCulture));
		}
		public void InitCustomFields(CustomFieldCollection customFields, IEnumerable<MappingBase> mappings, iCalendarPropertyCollection properties) {
			foreach(MappingBase mapping in mappings) {
				string text = properties.GetText(GetPropertyName(mapping.Name));
				if(text != null)
					customFields[mapping.Name] = text;
			}
		}
	}
}
