/*
 * Models a scheduler appointment that raises property-change notifications and links the parts of
 * a recurring series. A pattern keeps a list of exception appointments and builds occurrences on
 * demand as copies of itself, shifted to the start the calculator computes. Setters go through
 * SetValue and RaiseChanged, which stay silent while the batch update count is above zero.
 * InnerAppointmentState holds the pattern link and recurrence index shared by occurrences and
 * exceptions, and the core contracts region exposes the same state through the scheduler
 * interfaces.
 */
using System;
using System.Collections.Generic;
using DevExpress.Utils;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Xpf.Scheduling {
	public class AppointmentItem : SourceObjectContainer, Appointment, IAppointmentReminders, IInternalAppointment, IPersistentObject, IBatchUpdateable {
		/// <summary>
		/// Holds the link from an occurrence or exception to its pattern, plus its index in the
		/// series. Assigning RecurrencePattern also adds the owner to the pattern's exception list.
		/// CreateOccurrence and Copy write the pattern field directly instead, which links without
		/// adding.
		/// </summary>
		internal sealed class InnerAppointmentState {
			readonly AppointmentItem owner;
			internal Appointment pattern;
			public InnerAppointmentState(AppointmentItem owner) {
				this.owner = owner;
			}
			public Appointment RecurrencePattern {
				get { return pattern; }
				set {
					pattern = value;
					AppointmentItem item = value as AppointmentItem;
					if(item != null)
						item.AddException(owner);
				}
			}
			public int RecurrenceIndex { get; set; }
		}
		readonly InnerAppointmentState inner;
		/// <summary>
		/// Appointments registered against this pattern. Entries whose type is no longer an
		/// exception, or that are disposed, are skipped when the list is read.
		/// </summary>
		readonly List<AppointmentItem> exceptions = new List<AppointmentItem>();
		readonly AppointmentResourceIdCollection resourceIds = new AppointmentResourceIdCollection();
		readonly ReminderItemCollection reminders = new ReminderItemCollection();
		/// <summary>
		/// Reminder objects behind IAppointmentReminders. A change raises PreviewCollectionChanged
		/// first and then a Reminders notification.
		/// </summary>
		readonly NotificationCollection<Reminder> innerReminders = new NotificationCollection<Reminder>();
		EventHandler<CollectionChangedEventArgs<Reminder>> previewCollectionChanged;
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
		RecurrenceInfo recurrenceInfo;
		object recurrenceInfoId;
		TimeZoneEngine timeZoneEngine;
		bool isDisposed;
		bool isSeriesOccurrence;
		/// <summary>
		/// Nesting depth of batch updates; while it is above zero, both property and custom-field
		/// notifications are suppressed.
		/// </summary>
		int updateCount;
		public AppointmentItem() : this(AppointmentType.Normal) { }
		/// <summary>
		/// Defaults to the current hour for 30 minutes; created at 14:37, it spans 14:00 to 14:30.
		/// EnsureRecurrenceInfo runs after type and start are set, so a Pattern gets a
		/// RecurrenceInfo that starts at that hour.
		/// </summary>
		public AppointmentItem(AppointmentType type) {
			inner = new InnerAppointmentState(this);
			DateTime now = DateTime.Now;
			start = new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0);
			end = start.AddMinutes(30);
			this.type = type;
			EnsureRecurrenceInfo();
			// Every change to the resource ids, including changes made through ResourceId, is
			// reported under both property names.
			resourceIds.CollectionChanged += (s, e) => RaiseChanged("ResourceId", "ResourceIds");
			innerReminders.CollectionChanged += OnInnerRemindersChanged;
			reminders.InnerAppointmentReminders = this;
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
				// Moving Start keeps the duration: 9:00 to 10:00 moved to 11:00 becomes 11:00 to
				// 12:00. End is assigned directly, so the End setter's earlier-than-Start check is
				// not applied here.
				TimeSpan duration = Duration;
				start = value;
				end = value + duration;
				// Reminders alert the same time before the new start.
				foreach(Reminder reminder in innerReminders)
					reminder.TimeBeforeStart = reminder.TimeBeforeStart;
				RaiseChanged("Start", "End", "Duration");
				// The series starts where its pattern starts.
				if(type == AppointmentType.Pattern && recurrenceInfo != null) {
					recurrenceInfo.Start = value;
					RaiseChanged("RecurrenceInfo");
				}
			}
		}
		public DateTime End {
			get { return end; }
			set {
				if(end == value)
					return;
				// Rejects an end before the start unless DisableChecks is set. The Duration setter
				// goes through here, so a negative duration throws as well.
				if(value < start && !DisableChecks)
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
		public AppointmentType Type {
			get { return type; }
			set {
				if(type == value)
					return;
				type = value;
				// Switching to Pattern creates a RecurrenceInfo if none exists; switching to any
				// other type leaves an existing one in place.
				EnsureRecurrenceInfo();
				RaiseChanged("Type");
				// An occurrence of a series that is changed or deleted becomes an exception of the
				// series; the pattern reports it so that it is stored with the other appointments.
				if(isSeriesOccurrence && IsException && RecurrencePattern != null) {
					isSeriesOccurrence = false;
					RecurrencePattern.AddException(this);
					RecurrencePattern.RaiseChanged("Exceptions");
				}
			}
		}
		public object LabelId { get { return labelId; } set { SetValue(ref labelId, value, "LabelId"); } }
		public object StatusId { get { return statusId; } set { SetValue(ref statusId, value, "StatusId"); } }
		public string TimeZoneId { get { return timeZoneId; } set { SetValue(ref timeZoneId, value, "TimeZoneId"); } }
		public object ResourceId {
			get { return resourceIds.Count > 0 ? resourceIds[0] : null; }
			set {
				// Setting the same single id does nothing. A different non-null value replaces the
				// single entry in place. In every other case, for example with two ids, the list
				// is cleared and then holds only the new value, or nothing when the value is null.
				if(resourceIds.Count == 1 && object.Equals(resourceIds[0], value))
					return;
				if(resourceIds.Count == 1 && value != null) {
					resourceIds[0] = value;
					return;
				}
				resourceIds.Clear();
				if(value != null)
					resourceIds.Add(value);
			}
		}
		public AppointmentResourceIdCollection ResourceIds { get { return resourceIds; } }
		public RecurrenceInfo RecurrenceInfo { get { return recurrenceInfo; } set { SetValue(ref recurrenceInfo, value, "RecurrenceInfo"); } }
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
		public AppointmentItem RecurrencePattern { get { return inner.pattern as AppointmentItem; } }
		public int RecurrenceIndex { get { return inner.RecurrenceIndex; } }
		/// <summary>
		/// A pattern reports the id of its own RecurrenceInfo, and a linked occurrence or exception
		/// defers to its pattern. Only an unlinked non-pattern returns the value stored by the
		/// setter.
		/// </summary>
		internal object RecurrenceInfoId {
			get {
				if(type == AppointmentType.Pattern)
					return recurrenceInfo == null ? null : recurrenceInfo.Id;
				return RecurrencePattern != null ? RecurrencePattern.RecurrenceInfoId : recurrenceInfoId;
			}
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
			return exceptions.Find(x => x.RecurrenceIndex == recurrenceIndex && x.IsException && !x.IsDisposed);
		}
		/// <summary>
		/// Returns null for a non-pattern, a negative index or a missing RecurrenceInfo. A stored
		/// exception takes precedence: a ChangedOccurrence is returned as it is, and a
		/// DeletedOccurrence yields null. Otherwise a fresh occurrence is built, and an index the
		/// calculator rejects with ArgumentOutOfRangeException also yields null.
		/// </summary>
		public AppointmentItem GetOccurrence(int recurrenceIndex) {
			if(type != AppointmentType.Pattern || recurrenceIndex < 0 || recurrenceInfo == null)
				return null;
			AppointmentItem result = FindException(recurrenceIndex);
			if(result != null)
				return result.Type == AppointmentType.DeletedOccurrence ? null : result;
			try {
				return CreateOccurrence(recurrenceIndex);
			} catch(ArgumentOutOfRangeException) {
				return null;
			}
		}
		/// <summary>
		/// Adds an appointment only once and points it at this pattern through the field, so no
		/// second registration is triggered.
		/// </summary>
		internal void AddException(AppointmentItem exception) {
			if(!exceptions.Contains(exception))
				exceptions.Add(exception);
			exception.inner.pattern = this;
		}
		/// <summary>
		/// The copy keeps the type, start, pattern link and index, but not Id. RecurrenceInfo is
		/// rebuilt through an XML round trip, so the copy gets its own object.
		/// </summary>
		public AppointmentItem Copy() {
			AppointmentItem result = CopyCore(type, start);
			result.recurrenceInfo = recurrenceInfo == null ? null : RecurrenceInfo.FromXml(recurrenceInfo.ToXml());
			result.recurrenceInfoId = recurrenceInfoId;
			result.inner.pattern = inner.pattern;
			result.inner.RecurrenceIndex = inner.RecurrenceIndex;
			return result;
		}
		/// <summary>
		/// The occurrence links to this pattern without entering its exception list.
		/// isSeriesOccurrence lets the Type setter register it once it becomes changed or deleted.
		/// </summary>
		AppointmentItem CreateOccurrence(int recurrenceIndex) {
			AppointmentItem result = CopyCore(AppointmentType.Occurrence, OccurrenceCalculator.GetOccurrenceStart(recurrenceInfo, recurrenceIndex));
			result.inner.pattern = this;
			result.inner.RecurrenceIndex = recurrenceIndex;
			result.isSeriesOccurrence = true;
			return result;
		}
		/// <summary>
		/// Builds a new appointment of the given type that starts at newStart and keeps this
		/// duration. It copies the fields, resource ids and custom fields, and recreates each
		/// reminder for the copy with the same TimeBeforeStart. Id, recurrence data and the pattern
		/// link are left to the caller.
		/// </summary>
		AppointmentItem CopyCore(AppointmentType newType, DateTime newStart) {
			AppointmentItem result = new AppointmentItem(newType);
			result.subject = subject;
			result.description = description;
			result.location = location;
			result.start = newStart;
			result.end = newStart + Duration;
			result.allDay = allDay;
			result.labelId = labelId;
			result.statusId = statusId;
			result.timeZoneId = timeZoneId;
			result.timeZoneEngine = timeZoneEngine;
			foreach(object resourceId in resourceIds)
				result.resourceIds.Add(resourceId);
			foreach(string name in CustomFields.Names)
				result.CustomFields[name] = CustomFields[name];
			foreach(Reminder reminder in innerReminders)
				result.innerReminders.Add(new Reminder(result) { TimeBeforeStart = reminder.TimeBeforeStart });
			return result;
		}
		void EnsureRecurrenceInfo() {
			if(type == AppointmentType.Pattern && recurrenceInfo == null)
				recurrenceInfo = new RecurrenceInfo() { Start = start };
		}
		/// <summary>
		/// The finally block marks the item disposed even if the base disposal throws, so exception
		/// lookups skip it.
		/// </summary>
		internal override void Dispose() {
			try {
				base.Dispose();
			} finally {
				isDisposed = true;
			}
		}
		void OnInnerRemindersChanged(object sender, CollectionChangedEventArgs<Reminder> e) {
			if(previewCollectionChanged != null)
				previewCollectionChanged(this, e);
			RaiseChanged("Reminders");
		}
		/// <summary>
		/// Custom-field notifications are dropped during a batch update, just like property
		/// notifications.
		/// </summary>
		protected override void OnCustomFieldsPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			if(updateCount == 0)
				base.OnCustomFieldsPropertyChanged(sender, e);
		}
		void SetValue<T>(ref T field, T value, string propertyName) {
			if(EqualityComparer<T>.Default.Equals(field, value))
				return;
			field = value;
			RaiseChanged(propertyName);
		}
		/// <summary>
		/// While updateCount is above zero, notifications are dropped here rather than queued.
		/// </summary>
		void RaiseChanged(params string[] propertyNames) {
			if(updateCount > 0)
				return;
			foreach(string name in propertyNames)
				RaisePropertyChanged(name);
		}
		#region core contracts
		Appointment Appointment.RecurrencePattern { get { return inner.pattern; } }
		IRecurrenceInfo Appointment.RecurrenceInfo { get { return recurrenceInfo; } }
		Appointment Appointment.CreateOccurrence(int recurrenceIndex) {
			return CreateOccurrence(recurrenceIndex);
		}
		/// <summary>
		/// Returns only live exceptions, using the same filter as FindException.
		/// </summary>
		AppointmentBaseCollection Appointment.GetExceptions() {
			AppointmentBaseCollection result = new AppointmentBaseCollection();
			result.AddRange(exceptions.FindAll(x => x.IsException && !x.IsDisposed));
			return result;
		}
		NotificationCollection<Reminder> IAppointmentReminders.Reminders { get { return innerReminders; } }
		event EventHandler<CollectionChangedEventArgs<Reminder>> IAppointmentReminders.PreviewCollectionChanged {
			add { previewCollectionChanged += value; }
			remove { previewCollectionChanged -= value; }
		}
		TimeZoneEngine IInternalAppointment.TimeZoneEngine { get { return timeZoneEngine; } set { timeZoneEngine = value; } }
		TimeInterval IInternalAppointment.CreateInterval() {
			return GetInterval();
		}
		/// <summary>
		/// BeginUpdate raises and CancelUpdate lowers the counter that silences notifications.
		/// </summary>
		void IBatchUpdateable.BeginUpdate() {
			updateCount++;
		}
		void IBatchUpdateable.CancelUpdate() {
			updateCount--;
		}
		#endregion
	}
}
