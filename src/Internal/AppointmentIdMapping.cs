/*
 * Maps appointment properties to and from the fields of a bound data object, one class per field,
 * each built from a field name, a getter and a setter. Times pass through the appointment's
 * time-zone conversion. Text setters turn null into an empty string. Recurrence and reminders
 * travel as XML strings and are parsed back into objects.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
using DevExpress.XtraScheduler.Xml;

namespace DevExpress.Xpf.Scheduling.Internal {
	public class AppointmentIdMapping : ItemPropertyMapping<AppointmentItem, object> {
		public AppointmentIdMapping() : base("Id", x => x.Id, (x, v) => x.Id = v) { }
	}
	// The source holds Start, End and a pattern's recurrence start in the appointment's own time
	// zone; the appointment holds them in the scheduler's, through its time zone engine.
	static class AppointmentTime {
		public static DateTime ToOperationTime(AppointmentItem apt, DateTime value) {
			return ((IInternalAppointment)apt).TimeZoneEngine.ToOperationTime(value, apt.TimeZoneId);
		}
		public static DateTime FromOperationTime(AppointmentItem apt, DateTime value) {
			return ((IInternalAppointment)apt).TimeZoneEngine.FromOperationTime(value, apt.TimeZoneId);
		}
	}
	public class AppointmentStartMapping : ItemPropertyMapping<AppointmentItem, DateTime> {
		/// <summary>
		/// The old end is read first, and then the end is kept no earlier than the new start. For
		/// example, with an end at 10:00, a start set to 11:00 pulls the end to 11:00 too.
		/// </summary>
		public AppointmentStartMapping(DateTimeSavingMode mode) : base("Start", x => AppointmentTime.FromOperationTime(x, x.Start), (x, v) => { DateTime end = x.End; x.Start = AppointmentTime.ToOperationTime(x, v); x.End = DateTimeHelper.Max(x.Start, end); }) { }
	}
	public class AppointmentEndMapping : ItemPropertyMapping<AppointmentItem, DateTime> {
		/// <summary>
		/// An end before the start is raised to the start, so the span never becomes negative.
		/// </summary>
		public AppointmentEndMapping(DateTimeSavingMode mode) : base("End", x => AppointmentTime.FromOperationTime(x, x.End), (x, v) => x.End = DateTimeHelper.Max(x.Start, AppointmentTime.ToOperationTime(x, v))) { }
	}
	public class AppointmentAllDayMapping : ItemPropertyMapping<AppointmentItem, bool> {
		public AppointmentAllDayMapping() : base("AllDay", x => x.AllDay, (x, v) => x.AllDay = v) { }
	}
	public class AppointmentSubjectMapping : ItemPropertyMapping<AppointmentItem, string> {
		/// <summary>
		/// Null from the source becomes an empty string; the getter passes the value out as it is.
		/// </summary>
		public AppointmentSubjectMapping() : base("Subject", x => x.Subject, (x, v) => x.Subject = v ?? string.Empty) { }
	}
	public class AppointmentDescriptionMapping : ItemPropertyMapping<AppointmentItem, string> {
		public AppointmentDescriptionMapping() : base("Description", x => x.Description, (x, v) => x.Description = v ?? string.Empty) { }
	}
	public class AppointmentLocationMapping : ItemPropertyMapping<AppointmentItem, string> {
		public AppointmentLocationMapping() : base("Location", x => x.Location, (x, v) => x.Location = v ?? string.Empty) { }
	}
	public class AppointmentLabelMapping : ItemPropertyMapping<AppointmentItem, object> {
		public AppointmentLabelMapping() : base("LabelId", x => x.LabelId, (x, v) => x.LabelId = v) { }
	}
	public class AppointmentStatusMapping : ItemPropertyMapping<AppointmentItem, object> {
		public AppointmentStatusMapping() : base("StatusId", x => x.StatusId, (x, v) => x.StatusId = v) { }
	}
	public class AppointmentTimeZoneInfoMapping : ItemPropertyMapping<AppointmentItem, string> {
		public AppointmentTimeZoneInfoMapping() : base("TimeZoneId", x => x.TimeZoneId, (x, v) => x.TimeZoneId = v) { }
	}
	public class AppointmentResourceIdMapping : ItemPropertyMapping<AppointmentItem, object> {
		public AppointmentResourceIdMapping() : base("ResourceId", x => x.ResourceId, (x, v) => x.ResourceId = v) { }
	}
	public class AppointmentSharedResourceIdMapping : ItemPropertyMapping<AppointmentItem, string> {
		/// <summary>
		/// Several resource ids travel as one comma-joined string under the same field name as the
		/// single-id mapping.
		/// </summary>
		public AppointmentSharedResourceIdMapping() : base("ResourceId", x => string.Join(",", x.ResourceIds), SetIds) { }
		/// <summary>
		/// Clears first, so a null or empty string leaves no resources. Each piece is trimmed, so
		/// "a, b" yields "a" and "b".
		/// </summary>
		static void SetIds(AppointmentItem apt, string ids) {
			apt.ResourceIds.Clear();
			if(!string.IsNullOrEmpty(ids))
				foreach(string id in ids.Split(','))
					apt.ResourceIds.Add(id.Trim());
		}
	}
	public class AppointmentOriginalOccurrenceStartMapping : ItemPropertyMapping<AppointmentItem, DateTime> {
		/// <summary>
		/// Reads the appointment's current start; the setter ignores values from the source.
		/// </summary>
		public AppointmentOriginalOccurrenceStartMapping() : base("QueryStart", x => x.Start, (x, v) => { }) { }
	}
	public class AppointmentOriginalOccurrenceEndMapping : ItemPropertyMapping<AppointmentItem, DateTime> {
		public AppointmentOriginalOccurrenceEndMapping() : base("QueryEnd", x => x.End, (x, v) => { }) { }
	}
	public class AppointmentRecurrenceInfoMapping : ItemPropertyMapping<AppointmentItem, string> {
		public AppointmentRecurrenceInfoMapping(DateTimeSavingMode mode) : base("RecurrenceInfo", GetXml, SetXml) { }
		/// <summary>
		/// A pattern's rule is serialized and parsed again, and only the parsed rule's start is
		/// shifted. An exception with a pattern id stores a reference to that pattern and its
		/// index; anything else stores null.
		/// </summary>
		static string GetXml(AppointmentItem apt) {
			if(apt.Type == AppointmentType.Pattern) {
				if(apt.RecurrenceInfo == null)
					return null;
				RecurrenceInfo info = RecurrenceInfo.FromXml(apt.RecurrenceInfo.ToXml());
				info.Start = AppointmentTime.FromOperationTime(apt, info.Start);
				return info.ToXml();
			}
			return apt.IsException && apt.RecurrenceInfoId != null ? new PatternReference(apt.RecurrenceInfoId, apt.RecurrenceIndex).ToXml() : null;
		}
		/// <summary>
		/// Reads the XML as a full rule first, then as a pattern reference; if it is neither, the
		/// appointment keeps its current values.
		/// </summary>
		static void SetXml(AppointmentItem apt, string xml) {
			RecurrenceInfo info = RecurrenceInfo.FromXml(xml);
			if(info != null) {
				info.Start = AppointmentTime.ToOperationTime(apt, info.Start);
				apt.RecurrenceInfo = info;
				return;
			}
			PatternReference reference = PatternReference.FromXml(xml);
			if(reference == null)
				return;
			apt.RecurrenceInfoId = reference.Id;
			apt.InnerAppointment.RecurrenceIndex = reference.RecurrenceIndex;
		}
		/// <summary>
		/// Applies the value through the normal setter, then returns what it produced: the rule for
		/// a pattern, a new reference for an appointment linked to a pattern, or null.
		/// </summary>
		public object SetValueAndGetRecurrenceInfo(object obj, object val) {
			SetValue(obj, val);
			AppointmentItem apt = (AppointmentItem)obj;
			if(apt.Type == AppointmentType.Pattern)
				return apt.RecurrenceInfo;
			return apt.RecurrenceInfoId == null ? null : new PatternReference(apt.RecurrenceInfoId, apt.RecurrenceIndex);
		}
	}
	public class AppointmentReminderInfoMapping : ItemPropertyMapping<AppointmentItem, string> {
		public AppointmentReminderInfoMapping() : base("Reminders", GetXml, SetXml) { }
		/// <summary>
		/// Builds one Reminder element per reminder, with its lead time and alert time as
		/// attributes. The string is written without formatting, which is the form SetXml compares
		/// against. No reminders gives null.
		/// </summary>
		static string GetXml(AppointmentItem apt) {
			NotificationCollection<Reminder> reminders = ((IAppointmentReminders)apt).Reminders;
			if(reminders.Count == 0)
				return null;
			return new XElement("Reminders", reminders.Select(x => new XElement("Reminder", new XAttribute("TimeBeforeStart", x.TimeBeforeStart), new XAttribute("AlertTime", x.AlertTime)))).ToString(SaveOptions.DisableFormatting);
		}
		static void SetXml(AppointmentItem apt, string xml) {
			// An unchanged string returns early, so writing back the same value does not clear and
			// rebuild the reminders.
			if(xml == GetXml(apt))
				return;
			NotificationCollection<Reminder> reminders = ((IAppointmentReminders)apt).Reminders;
			reminders.Clear();
			if(string.IsNullOrEmpty(xml))
				return;
			foreach(XElement e in XElement.Parse(xml).Elements("Reminder")) {
				// The explicit cast of TimeBeforeStart throws if that attribute is missing.
				// AlertTime is optional and keeps its default when absent.
				Reminder reminder = new Reminder(apt) { TimeBeforeStart = (TimeSpan)e.Attribute("TimeBeforeStart") };
				if(e.Attribute("AlertTime") != null)
					reminder.AlertTime = (DateTime)e.Attribute("AlertTime");
				reminders.Add(reminder);
			}
		}
	}
	public class AppointmentCustomFieldMapping : ItemCustomFieldMapping<AppointmentItem> {
	}
}
