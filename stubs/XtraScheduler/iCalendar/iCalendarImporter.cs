// Stand-in for the scheduling core's iCalendar importer: reads events, their series and instances into new appointments.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using DevExpress.XtraScheduler.iCalendar.Components;
using DevExpress.XtraScheduler.iCalendar.Native;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.XtraScheduler.iCalendar {
	public abstract class iCalendarImporter : iCalendarExchanger {
		Dictionary<string, TimeZoneInfo> timeZones;
		Dictionary<string, iCalendarComponent> timeZoneDefinitions;
		PatternExceptionCreator exceptionCreator;
		iCalendarCustomFieldExchangeHelper helper;
		public iCalendarImporter() {
			Encoding = Encoding.UTF8;
		}
		public Encoding Encoding { get; set; }
		public int SourceObjectCount { get; private set; }
		protected internal PatternExceptionBinder Binder { get; private set; }
		public event AppointmentImportingEventHandler AppointmentImporting;
		public event AppointmentImportedEventHandler AppointmentImported;
		public event CustomizeConvertedTimeZoneHandler CustomizeConvertedTimeZone;
		protected abstract Appointment CreateAppointmentInstance(AppointmentType type);
		protected abstract IEnumerable<Resource> GetResources();
		protected abstract void InitAppointmentCustomFields(Appointment apt, iCalendarPropertyCollection customProperties);
		protected abstract IAppointmentStatus GetStatusByType(AppointmentStatusType statusType);
		protected abstract PatternExceptionCreator CreatePatternExceptionCreator();
		protected internal abstract PatternExceptionBinder CreatePatternExceptionBinder();
		protected internal abstract void CommitImport(Appointment apt, VEvent ev);
		protected internal abstract void ImportDeletedOccurrenceCore(Appointment exception);
		public void Import(string path) {
			using(FileStream stream = File.OpenRead(path))
				Import(stream);
		}
		public virtual void Import(Stream stream) {
			ImportCore(stream);
		}
		protected internal virtual void ImportCore(Stream stream) {
			try {
				iCalendarContainer calendars = CreateCalendarContainer();
				iCalendarText.Read(new StreamReader(stream, Encoding ?? Encoding.UTF8, true, 1024, true), calendars);
				RaiseCalendarStructureCreated(calendars);
				ProcessCalendars(calendars);
			} catch(Exception e) {
				if(!RaiseException(e))
					throw;
			}
		}
		public void ProcessCalendars(iCalendarContainer calendars) {
			SourceObjectCount = calendars.Sum(c => c.Events.Count());
			helper = new iCalendarCustomFieldExchangeHelper(CustomPropertyIdentifier);
			timeZones = new Dictionary<string, TimeZoneInfo>();
			timeZoneDefinitions = new Dictionary<string, iCalendarComponent>();
			foreach(iCalendarComponent zone in calendars.SelectMany(c => c.GetComponents("VTIMEZONE")))
				timeZoneDefinitions[zone.Properties.GetText("TZID") ?? string.Empty] = zone;
			Binder = CreatePatternExceptionBinder();
			exceptionCreator = CreatePatternExceptionCreator();
			List<VEvent> events = calendars.SelectMany(c => c.Events).ToList();
			foreach(VEvent ev in events.Where(e => e.RecurrenceId == null))
				if(!IsTermination)
					ImportEvent(ev);
			foreach(VEvent ev in events.Where(e => e.RecurrenceId != null))
				if(!IsTermination)
					ImportInstance(ev);
		}
		void ImportEvent(VEvent ev) {
			iCalendarProperty rule = ev.Properties["RRULE"];
			Appointment apt = CreateAppointmentInstance(rule != null ? AppointmentType.Pattern : AppointmentType.Normal);
			FillAppointment(apt, ev);
			if(rule != null) {
				apt.RecurrenceInfo.Start = apt.Start;
				string tzid = ev.Properties["DTSTART"].GetParameter("TZID");
				iCalendarConvert.ParseRule(rule.Value, apt.RecurrenceInfo, value => {
					bool isDate;
					return ReadDateTime(value, tzid, out isDate);
				});
			}
			ImportAppointment(apt, ev);
		}
		bool ImportAppointment(Appointment apt, VEvent ev) {
			if(!RaiseImporting(apt))
				return false;
			CommitImport(apt, ev);
			return true;
		}
		bool RaiseImporting(Appointment apt) {
			AppointmentImportingEventArgs args = new AppointmentImportingEventArgs(apt);
			if(AppointmentImporting != null)
				AppointmentImporting(this, args);
			return !args.Cancel;
		}
		protected internal void AfterImport(Appointment apt, VEvent ev) {
			if(apt.Type == AppointmentType.Pattern)
				foreach(iCalendarProperty exDate in ev.Properties.GetAll("EXDATE"))
					foreach(string value in exDate.Value.Split(',')) {
						int index = FindOccurrenceIndex(apt, exDate, value);
						if(index >= 0)
							ImportDeletedOccurrenceCore(exceptionCreator.CreatePatternException(apt, index, AppointmentType.DeletedOccurrence));
					}
			RaiseImported(apt, ev);
		}
		void RaiseImported(Appointment apt, VEvent ev) {
			RaiseGetAppointmentForeignId(apt, ev.Uid);
			if(AppointmentImported != null)
				AppointmentImported(this, new AppointmentImportedEventArgs(apt));
		}
		void ImportInstance(VEvent ev) {
			Appointment pattern = Binder.FindPattern(ev.Uid);
			int index = pattern != null ? FindOccurrenceIndex(pattern, ev.RecurrenceId, ev.RecurrenceId.Value) : -1;
			if(index < 0) {
				bool isDate;
				DateTime original = ReadDateTime(ev.RecurrenceId.Value, ev.RecurrenceId.GetParameter("TZID"), out isDate);
				pattern = exceptionCreator.CreateSingleOccurrencePattern(original);
				FillAppointment(pattern, ev);
				TimeSpan duration = pattern.End - pattern.Start;
				pattern.Start = original;
				pattern.End = original + duration;
				if(!ImportAppointment(pattern, ev))
					return;
				index = 0;
			}
			Appointment exception = exceptionCreator.CreatePatternException(pattern, index, AppointmentType.ChangedOccurrence);
			FillAppointment(exception, ev);
			if(!RaiseImporting(exception))
				return;
			Binder.RegisterException(pattern, exception);
			RaiseImported(exception, ev);
		}
		int FindOccurrenceIndex(Appointment pattern, iCalendarProperty property, string value) {
			bool isDate;
			DateTime start = ReadDateTime(value, property.GetParameter("TZID"), out isDate);
			TimeInterval interval = isDate ? new TimeInterval(start.Date, start.Date.AddDays(1)) : new TimeInterval(start, start.AddTicks(1));
			List<int> indexes = OccurrenceCalculator.FindOccurrenceIndexes(pattern.RecurrenceInfo, TimeSpan.Zero, interval);
			return indexes.Count > 0 ? indexes[0] : -1;
		}
		void FillAppointment(Appointment apt, VEvent ev) {
			iCalendarPropertyCollection p = ev.Properties;
			iCalendarProperty dtStart = p["DTSTART"];
			if(dtStart == null)
				throw new FormatException("A VEVENT has no DTSTART.");
			bool isDate, endIsDate;
			DateTime start = ReadDateTime(dtStart.Value, dtStart.GetParameter("TZID"), out isDate);
			DateTime end = isDate ? start.AddDays(1) : start;
			if(p["DTEND"] != null)
				end = ReadDateTime(p["DTEND"].Value, p["DTEND"].GetParameter("TZID"), out endIsDate);
			else if(p["DURATION"] != null)
				end = start + iCalendarConvert.ParseDuration(p["DURATION"].Value);
			apt.AllDay = isDate;
			apt.Start = start;
			apt.End = end < start ? start : end;
			apt.Subject = p.GetText("SUMMARY") ?? string.Empty;
			apt.Location = p.GetText("LOCATION") ?? string.Empty;
			apt.Description = p.GetText("DESCRIPTION") ?? string.Empty;
			IAppointmentStatus status = GetStatusByType(ReadStatusType(p));
			if(status != null)
				apt.StatusId = status.Id;
			string label = p.GetText(helper.GetPropertyName("LABEL"));
			if(label != null) {
				int number;
				apt.LabelId = int.TryParse(label, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) ? (object)number : label;
			}
			SetAppointmentResourceIds(apt, ReadResourceIds(p));
			IAppointmentReminders owner = apt as IAppointmentReminders;
			if(owner != null)
				foreach(iCalendarComponent alarm in ev.GetComponents("VALARM")) {
					iCalendarProperty trigger = alarm.Properties["TRIGGER"];
					if(trigger == null)
						continue;
					TimeSpan before;
					if(string.Equals(trigger.GetParameter("VALUE"), "DATE-TIME", StringComparison.OrdinalIgnoreCase))
						before = apt.Start - ReadDateTime(trigger.Value, trigger.GetParameter("TZID"), out endIsDate);
					else {
						before = iCalendarConvert.ParseDuration(trigger.Value).Negate();
						if(string.Equals(trigger.GetParameter("RELATED"), "END", StringComparison.OrdinalIgnoreCase))
							before -= apt.End - apt.Start;
					}
					owner.Reminders.Add(new Reminder(apt) { TimeBeforeStart = before });
				}
			InitAppointmentCustomFields(apt, p);
		}
		AppointmentStatusType ReadStatusType(iCalendarPropertyCollection p) {
			AppointmentStatusType result;
			if(Enum.TryParse(p.GetText(helper.GetPropertyName("STATUS")) ?? string.Empty, out result) && Enum.IsDefined(typeof(AppointmentStatusType), result))
				return result;
			if(string.Equals(p.GetText("STATUS"), "TENTATIVE", StringComparison.OrdinalIgnoreCase))
				return AppointmentStatusType.Tentative;
			return string.Equals(p.GetText("TRANSP"), "TRANSPARENT", StringComparison.OrdinalIgnoreCase) ? AppointmentStatusType.Free : AppointmentStatusType.Busy;
		}
		AppointmentResourceIdCollection ReadResourceIds(iCalendarPropertyCollection p) {
			AppointmentResourceIdCollection result = new AppointmentResourceIdCollection();
			List<Resource> resources = (GetResources() ?? Enumerable.Empty<Resource>()).ToList();
			iCalendarProperty ids = p[helper.GetPropertyName("RESOURCES")];
			if(ids != null)
				foreach(string id in iCalendarText.SplitList(ids.Value))
					AddResourceId(result, resources.FirstOrDefault(r => Convert.ToString(r.Id, CultureInfo.InvariantCulture) == id));
			if(result.Count == 0 && p["RESOURCES"] != null)
				foreach(string caption in iCalendarText.SplitList(p["RESOURCES"].Value))
					AddResourceId(result, resources.FirstOrDefault(r => r.Caption == caption));
			if(result.Count == 0)
				result.Add(ResourceEmpty.Id);
			return result;
		}
		static void AddResourceId(AppointmentResourceIdCollection ids, Resource resource) {
			if(resource != null && !ids.Contains(resource.Id))
				ids.Add(resource.Id);
		}
		protected virtual void SetAppointmentResourceIds(Appointment apt, AppointmentResourceIdCollection resourceIds) {
			apt.ResourceIds.Clear();
			foreach(object id in resourceIds)
				apt.ResourceIds.Add(id);
		}
		DateTime ReadDateTime(string value, string tzid, out bool isDate) {
			bool isUtc;
			DateTime result = iCalendarConvert.ParseDateTime(value, out isUtc, out isDate);
			if(isDate)
				return result;
			if(isUtc)
				return TimeZoneEngineBase.ConvertTime(result, TimeZoneInfo.Utc, OperationTimeZone);
			return tzid != null ? TimeZoneEngineBase.ConvertTime(result, ResolveTimeZone(tzid), OperationTimeZone) : result;
		}
		TimeZoneInfo ResolveTimeZone(string tzid) {
			TimeZoneInfo zone;
			if(timeZones.TryGetValue(tzid, out zone))
				return zone;
			try {
				zone = TimeZoneInfo.FindSystemTimeZoneById(tzid.TrimStart('/'));
			} catch(Exception) {
				iCalendarComponent definition;
				try {
					zone = timeZoneDefinitions.TryGetValue(tzid, out definition) ? iCalendarConvert.ReadTimeZone(definition) : null;
				} catch(Exception) {
					zone = null;
				}
			}
			TimeZoneCustomizationEventArgs args = new TimeZoneCustomizationEventArgs(zone ?? OperationTimeZone);
			if(CustomizeConvertedTimeZone != null)
				CustomizeConvertedTimeZone(this, args);
			return timeZones[tzid] = args.TimeZone ?? OperationTimeZone;
		}
	}
}
