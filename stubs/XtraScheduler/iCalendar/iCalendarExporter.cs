// Stand-in for the scheduling core's iCalendar exporter: writes appointments with their series, labels, statuses, resources and reminders.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using DevExpress.XtraScheduler.iCalendar.Components;
using DevExpress.XtraScheduler.iCalendar.Native;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.XtraScheduler.iCalendar {
	public abstract class iCalendarExporter : iCalendarExchanger {
		readonly AppointmentBaseCollection appointments = new AppointmentBaseCollection();
		iCalendarCustomFieldExchangeHelper helper;
		public iCalendarExporter() {
			ProductIdentifier = "-//Scheduler//iCalendar Exchange//EN";
		}
		public string ProductIdentifier { get; set; }
		public AppointmentBaseCollection Appointments { get { return appointments; } }
		public int SourceObjectCount { get { return CalculateSourceObjectCount(); } }
		public event AppointmentExportingEventHandler AppointmentExporting;
		public event AppointmentExportedEventHandler AppointmentExported;
		protected internal abstract int CalculateSourceObjectCount();
		protected internal abstract AppointmentStatusType GetStatusTypeById(object statusId);
		protected internal abstract IAppointmentLabel GetLabelById(object labelId);
		public void Export(string path) {
			using(FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
				Export(stream);
		}
		public virtual void Export(Stream stream) {
			ExportCore(stream);
		}
		protected internal virtual void ExportCore(Stream stream) {
			try {
				helper = new iCalendarCustomFieldExchangeHelper(CustomPropertyIdentifier);
				iCalendarContainer calendars = CreateCalendarContainer();
				calendars.Add(CreateCalendar());
				RaiseCalendarStructureCreated(calendars);
				if(IsTermination)
					return;
				StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false), 1024, true);
				iCalendarText.Write(writer, calendars);
				writer.Flush();
			} catch(Exception e) {
				if(!RaiseException(e))
					throw;
			}
		}
		VCalendar CreateCalendar() {
			VCalendar calendar = new VCalendar();
			calendar.Properties.AddText("PRODID", ProductIdentifier);
			calendar.Properties.Add("VERSION", "2.0");
			calendar.Components.Add(iCalendarConvert.CreateTimeZone(OperationTimeZone, DateTime.Today.Year));
			foreach(Appointment apt in Appointments.ToList()) {
				if(IsTermination)
					break;
				AppointmentExportingEventArgs args = new AppointmentExportingEventArgs(apt);
				if(AppointmentExporting != null)
					AppointmentExporting(this, args);
				if(args.Cancel)
					continue;
				ExportAppointment(calendar, apt);
				if(AppointmentExported != null)
					AppointmentExported(this, new AppointmentExportedEventArgs(apt));
			}
			return calendar;
		}
		void ExportAppointment(VCalendar calendar, Appointment apt) {
			object id = RaiseGetAppointmentForeignId(apt, apt.Id);
			string uid = id != null ? Convert.ToString(id, CultureInfo.InvariantCulture) : Guid.NewGuid().ToString();
			VEvent ev = CreateEvent(apt, uid);
			calendar.Components.Add(ev);
			IRecurrenceInfo info = apt.RecurrenceInfo;
			if(apt.Type != AppointmentType.Pattern || info == null)
				return;
			string until = apt.AllDay ? iCalendarConvert.FormatDate(info.End) : iCalendarConvert.FormatDateTime(TimeZoneEngineBase.ConvertTime(info.End.Date + info.Start.TimeOfDay, OperationTimeZone, TimeZoneInfo.Utc)) + "Z";
			ev.Properties.Add("RRULE", iCalendarConvert.FormatRule(info, until));
			foreach(Appointment exception in apt.GetExceptions()) {
				DateTime original = OccurrenceCalculator.GetOccurrenceStart(info, exception.RecurrenceIndex);
				if(exception.Type == AppointmentType.DeletedOccurrence)
					AddDateTime(ev, "EXDATE", original, apt.AllDay);
				else if(exception.Type == AppointmentType.ChangedOccurrence) {
					VEvent changed = CreateEvent(exception, uid);
					AddDateTime(changed, "RECURRENCE-ID", original, apt.AllDay);
					calendar.Components.Add(changed);
				}
			}
		}
		VEvent CreateEvent(Appointment apt, string uid) {
			VEvent ev = new VEvent();
			iCalendarPropertyCollection p = ev.Properties;
			p.AddText("UID", uid);
			p.Add("DTSTAMP", iCalendarConvert.FormatDateTime(DateTime.UtcNow) + "Z");
			AddDateTime(ev, "DTSTART", apt.Start, apt.AllDay);
			AddDateTime(ev, "DTEND", apt.End, apt.AllDay);
			p.AddText("SUMMARY", apt.Subject);
			p.AddText("LOCATION", apt.Location);
			p.AddText("DESCRIPTION", apt.Description);
			if(apt.StatusId != null) {
				AppointmentStatusType status = GetStatusTypeById(apt.StatusId);
				p.Add("TRANSP", status == AppointmentStatusType.Free ? "TRANSPARENT" : "OPAQUE");
				if(status == AppointmentStatusType.Tentative)
					p.Add("STATUS", "TENTATIVE");
				p.Add(helper.GetPropertyName("STATUS"), status.ToString());
			}
			if(apt.LabelId != null) {
				IAppointmentLabel label = GetLabelById(apt.LabelId);
				if(label != null)
					p.AddText("CATEGORIES", label.Caption);
				p.AddText(helper.GetPropertyName("LABEL"), Convert.ToString(apt.LabelId, CultureInfo.InvariantCulture));
			}
			string[] resourceIds = apt.ResourceIds.Where(id => id != null && id != ResourceEmpty.Id).Select(id => iCalendarText.Escape(Convert.ToString(id, CultureInfo.InvariantCulture))).ToArray();
			if(resourceIds.Length > 0)
				p.Add(helper.GetPropertyName("RESOURCES"), string.Join(",", resourceIds));
			IAppointmentReminders reminders = apt as IAppointmentReminders;
			if(reminders != null)
				foreach(Reminder reminder in reminders.Reminders) {
					iCalendarComponent alarm = new iCalendarComponent("VALARM");
					alarm.Properties.Add("ACTION", "DISPLAY");
					alarm.Properties.AddText("DESCRIPTION", string.IsNullOrEmpty(apt.Subject) ? "Reminder" : apt.Subject);
					alarm.Properties.Add("TRIGGER", iCalendarConvert.FormatDuration(reminder.TimeBeforeStart.Negate()));
					ev.Components.Add(alarm);
				}
			if(apt.CustomFields != null)
				helper.ExportCustomFields(apt.CustomFields, p);
			return ev;
		}
		void AddDateTime(iCalendarComponent component, string name, DateTime value, bool allDay) {
			if(allDay)
				component.Properties.Add(name, iCalendarConvert.FormatDate(value)).Parameters["VALUE"] = "DATE";
			else
				component.Properties.Add(name, iCalendarConvert.FormatDateTime(value)).Parameters["TZID"] = OperationTimeZone.Id;
		}
	}
}
