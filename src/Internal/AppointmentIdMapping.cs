using System;
using System.Xml.Linq;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Internal {
	public class AppointmentIdMapping : ItemPropertyMapping<AppointmentItem, object> {
		public AppointmentIdMapping() : base("Id", x => x.Id, (x, v) => x.Id = v) { }
	}
	public class AppointmentStartMapping : ItemPropertyMapping<AppointmentItem, DateTime> {
		public AppointmentStartMapping(DateTimeSavingMode mode) : base("Start", x => x.Start, (x, v) => { if(v > x.End) x.End = v + x.Duration; x.Start = v; }) { }
	}
	public class AppointmentEndMapping : ItemPropertyMapping<AppointmentItem, DateTime> {
		public AppointmentEndMapping(DateTimeSavingMode mode) : base("End", x => x.End, (x, v) => x.End = v < x.Start ? x.Start : v) { }
	}
	public class AppointmentAllDayMapping : ItemPropertyMapping<AppointmentItem, bool> {
		public AppointmentAllDayMapping() : base("AllDay", x => x.AllDay, (x, v) => x.AllDay = v) { }
	}
	public class AppointmentSubjectMapping : ItemPropertyMapping<AppointmentItem, string> {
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
		public AppointmentSharedResourceIdMapping() : base("ResourceId", x => string.Join(",", x.ResourceIds), SetIds) { }
		static void SetIds(AppointmentItem apt, string ids) {
			apt.ResourceIds.Clear();
			if(!string.IsNullOrEmpty(ids))
				foreach(string id in ids.Split(','))
					apt.ResourceIds.Add(id.Trim());
			apt.ResourceId = apt.ResourceId;
		}
	}
	public class AppointmentOriginalOccurrenceStartMapping : ItemPropertyMapping<AppointmentItem, DateTime> {
		public AppointmentOriginalOccurrenceStartMapping() : base("QueryStart", x => x.Start, (x, v) => { }) { }
	}
	public class AppointmentOriginalOccurrenceEndMapping : ItemPropertyMapping<AppointmentItem, DateTime> {
		public AppointmentOriginalOccurrenceEndMapping() : base("QueryEnd", x => x.End, (x, v) => { }) { }
	}
	public class AppointmentRecurrenceInfoMapping : ItemPropertyMapping<AppointmentItem, string> {
		public AppointmentRecurrenceInfoMapping(DateTimeSavingMode mode) : base("RecurrenceInfo", x => x.RecurrenceInfo, SetInfo) { }
		static void SetInfo(AppointmentItem apt, string info) {
			apt.RecurrenceInfo = info;
			apt.RecurrenceInfoId = null;
			if(string.IsNullOrEmpty(info))
				return;
			XAttribute id = XElement.Parse(info).Attribute("Id");
			apt.RecurrenceInfoId = id == null ? null : id.Value;
			XAttribute index = XElement.Parse(info).Attribute("Index");
			if(index != null)
				apt.InnerAppointment.RecurrenceIndex = int.Parse(index.Value);
		}
		public object SetValueAndGetRecurrenceInfo(object obj, object val) {
			SetValue(obj, val);
			return ((AppointmentItem)obj).RecurrenceInfo;
		}
	}
	public class AppointmentCustomFieldMapping : ItemCustomFieldMapping<AppointmentItem> {
	}
}
