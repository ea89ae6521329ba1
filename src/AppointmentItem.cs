using System;
using System.Collections.Generic;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling {
	public class AppointmentItem : SourceObjectContainer {
		internal sealed class InnerAppointmentState {
			public Appointment RecurrencePattern { get; set; }
			public int RecurrenceIndex { get; set; }
		}
		readonly InnerAppointmentState inner = new InnerAppointmentState();
		readonly List<AppointmentItem> exceptions = new List<AppointmentItem>();
		readonly AppointmentResourceIdCollection resourceIds = new AppointmentResourceIdCollection();
		readonly ReminderItemCollection reminders = new ReminderItemCollection();
		object id;
		string subject = string.Empty;
		string description = string.Empty;
		string location = string.Empty;
		DateTime start;
		DateTime end;
		bool allDay;
		AppointmentType type;
		object labelId;
		object statusId;
		string timeZoneId;
		string recurrenceInfo;
		object recurrenceInfoId;
		bool isDisposed;
		public AppointmentItem() : this(AppointmentType.Normal) { }
		public AppointmentItem(AppointmentType type) {
			this.type = type;
			DateTime now = DateTime.Now;
			start = new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0);
			end = start.AddMinutes(30);
		}
		public override object Id { get { return id; } set { SetValue(ref id, value, "Id"); } }
		public string Subject { get { return subject; } set { SetValue(ref subject, value, "Subject"); } }
		public string Description { get { return description; } set { SetValue(ref description, value, "Description"); } }
		public string Location { get { return location; } set { SetValue(ref location, value, "Location"); } }
		public DateTime Start {
			get { return start; }
			set {
				if(start == value)
					return;
				TimeSpan duration = Duration;
				start = value;
				end = value + duration;
				RaiseChanged("Start", "End", "Duration");
			}
		}
		public DateTime End {
			get { return end; }
			set {
				if(end == value)
					return;
				if(value < start)
					throw new ArgumentException("End cannot be earlier than Start", "value");
				end = value;
				RaiseChanged("End", "Duration");
			}
		}
		public TimeSpan Duration {
			get { return end - start; }
			set { End = start + value; }
		}
		public bool AllDay { get { return allDay; } set { SetValue(ref allDay, value, "AllDay"); } }
		public AppointmentType Type { get { return type; } set { SetValue(ref type, value, "Type"); } }
		public object LabelId { get { return labelId; } set { SetValue(ref labelId, value, "LabelId"); } }
		public object StatusId { get { return statusId; } set { SetValue(ref statusId, value, "StatusId"); } }
		public string TimeZoneId { get { return timeZoneId; } set { SetValue(ref timeZoneId, value, "TimeZoneId"); } }
		public object ResourceId {
			get { return resourceIds.Count > 0 ? resourceIds[0] : null; }
			set {
				if(resourceIds.Count == 1 && object.Equals(resourceIds[0], value))
					return;
				resourceIds.Clear();
				if(value != null)
					resourceIds.Add(value);
				RaiseChanged("ResourceId", "ResourceIds");
			}
		}
		public AppointmentResourceIdCollection ResourceIds { get { return resourceIds; } }
		public string RecurrenceInfo { get { return recurrenceInfo; } set { SetValue(ref recurrenceInfo, value, "RecurrenceInfo"); } }
		public ReminderItemCollection Reminders { get { return reminders; } }
		public ReminderItem Reminder { get { return reminders.Count > 0 ? reminders[0] : null; } }
		internal bool PossibleHasReminder { get { return reminders.Count > 0; } }
		internal bool DisableChecks { get; set; }
		public bool IsDisposed { get { return isDisposed; } }
		public bool IsBase { get { return type == AppointmentType.Normal || type == AppointmentType.Pattern; } }
		public bool IsException { get { return type == AppointmentType.ChangedOccurrence || type == AppointmentType.DeletedOccurrence; } }
		public bool IsOccurrence { get { return type == AppointmentType.Occurrence; } }
		public bool IsRecurring { get { return type != AppointmentType.Normal; } }
		internal InnerAppointmentState InnerAppointment { get { return inner; } }
		public AppointmentItem RecurrencePattern { get { return inner.RecurrencePattern as AppointmentItem; } }
		public int RecurrenceIndex { get { return inner.RecurrenceIndex; } }
		internal object RecurrenceInfoId {
			get { return type == AppointmentType.Normal ? null : recurrenceInfoId; }
			set { recurrenceInfoId = value; }
		}
		public TimeInterval Interval { get { return GetInterval(); } }
		public TimeInterval GetInterval() {
			TimeInterval interval = new TimeInterval(start, end);
			if(allDay)
				interval.AllDay = true;
			return interval;
		}
		public AppointmentItem FindException(int recurrenceIndex) {
			return exceptions.Find(x => x.RecurrenceIndex == recurrenceIndex && !x.IsDisposed);
		}
		public AppointmentItem GetOccurrence(int recurrenceIndex) {
			if(type != AppointmentType.Pattern || recurrenceIndex < 0)
				return null;
			AppointmentItem result = FindException(recurrenceIndex);
			if(result != null)
				return result.Type == AppointmentType.DeletedOccurrence ? null : result;
			result = CopyCore(AppointmentType.Occurrence);
			result.inner.RecurrencePattern = this;
			result.inner.RecurrenceIndex = recurrenceIndex;
			result.recurrenceInfoId = recurrenceInfoId;
			return result;
		}
		internal void AddException(AppointmentItem exception) {
			if(!exceptions.Contains(exception))
				exceptions.Add(exception);
			exception.inner.RecurrencePattern = this;
		}
		public AppointmentItem Copy() {
			AppointmentItem result = CopyCore(type);
			result.id = id;
			result.recurrenceInfo = recurrenceInfo;
			result.recurrenceInfoId = recurrenceInfoId;
			result.inner.RecurrencePattern = inner.RecurrencePattern;
			result.inner.RecurrenceIndex = inner.RecurrenceIndex;
			return result;
		}
		AppointmentItem CopyCore(AppointmentType newType) {
			AppointmentItem result = new AppointmentItem(newType);
			result.subject = subject;
			result.description = description;
			result.location = location;
			result.start = start;
			result.end = end;
			result.allDay = allDay;
			result.labelId = labelId;
			result.statusId = statusId;
			result.timeZoneId = timeZoneId;
			foreach(object resourceId in resourceIds)
				result.resourceIds.Add(resourceId);
			foreach(string name in CustomFields.Names)
				result.CustomFields[name] = CustomFields[name];
			return result;
		}
		internal override void Dispose() {
			try {
				base.Dispose();
			} finally {
				isDisposed = true;
			}
		}
		void SetValue<T>(ref T field, T value, string propertyName) {
			if(EqualityComparer<T>.Default.Equals(field, value))
				return;
			field = value;
			RaisePropertyChanged(propertyName);
		}
		void RaiseChanged(params string[] propertyNames) {
			foreach(string name in propertyNames)
				RaisePropertyChanged(name);
		}
	}
}
