/*
 * Connects the scheduler core's iCalendar import and export engines to the WPF SchedulerControl
 * and its AppointmentItem model. ICalendarExporter and ICalendarImporter each create an inner
 * engine bound to one scheduler and pass their properties and Export, Import and Terminate calls
 * through to it. They also re-raise the engine's events with AppointmentItem-typed arguments, then
 * copy Cancel, Handled, Id or TimeZone back so the engine sees each subscriber's decision. When
 * the appointment collection is bound, the inner importer adds items through a CRUD helper; when
 * unbound, it buffers them in UnboundModeImportManager and appends them after parsing ends. The
 * file ends with drag-resource calculators, which a static factory picks by grouping and
 * resource-distance flags and which read their inputs from a context object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler.iCalendar.Native;
using DevExpress.XtraScheduler.Native;
using DevExpress.XtraScheduler.iCalendar;
using DevExpress.XtraScheduler.iCalendar.Components;

namespace DevExpress.Xpf.Scheduling.iCalendar {
	#region ICalendarExporter
	/// <summary>
	/// Public exporter for a scheduler. The inner exporter copies the base appointments when it is
	/// constructed, so items added to the collection after this object is created are not exported.
	/// </summary>
	public class ICalendarExporter {
		#region Fields
		SchedulerControl scheduler;
		AppointmentItemCollection appointments;
		InnerICalendarExporter innerExporter;
		/// <summary>
		/// Backing delegates for the custom event accessors below. Each stays null until a handler
		/// is added, and the Raise methods check for that.
		/// </summary>
		AppointmentItemExportingEventHandler onAppointmentExporting;
		AppointmentItemExportedEventHandler onAppointmentExported;
		ExchangeExceptionEventHandler onException;
		ICalendarStructureCreatedEventHandler onCalendarStructureCreated;
		ExchangeAppointmentItemEventHandler getAppointmentItemForeignId;
		#endregion
		/// <summary>
		/// Reads scheduler.AppointmentItems before the body runs, so a null scheduler throws a
		/// NullReferenceException here.
		/// </summary>
		public ICalendarExporter(SchedulerControl scheduler)
			: this(scheduler, scheduler.AppointmentItems) {
		}
		public ICalendarExporter(SchedulerControl scheduler, AppointmentItemCollection appointments) {
			this.scheduler = scheduler;
			this.appointments = appointments;
			// The inner exporter must exist before SubscribeEvents runs, because that method
			// attaches handlers to its events.
			this.innerExporter = new InnerICalendarExporter(scheduler, appointments);
			SubscribeEvents();
		}
		#region Properties
		public string CustomPropertyIdentifier { get { return innerExporter.CustomPropertyIdentifier; } set { innerExporter.CustomPropertyIdentifier = value; } }
		public bool IsTermination { get { return innerExporter.IsTermination; } }
		public string ProductIdentifier { get { return innerExporter.ProductIdentifier; } set { innerExporter.ProductIdentifier = value; } }
		public int SourceObjectCount { get { return innerExporter.SourceObjectCount; } }
		#endregion
		#region Events
		public event AppointmentItemExportingEventHandler AppointmentExporting { add { onAppointmentExporting += value; } remove { onAppointmentExporting -= value; } }
		public event AppointmentItemExportedEventHandler AppointmentExported { add { onAppointmentExported += value; } remove { onAppointmentExported -= value; } }
		public event ExchangeExceptionEventHandler OnException { add { onException += value; } remove { onException -= value; } }
		public event ICalendarStructureCreatedEventHandler OnCalendarStructureCreated { add { onCalendarStructureCreated += value; } remove { onCalendarStructureCreated -= value; } }
		public event ExchangeAppointmentItemEventHandler GetAppointmentItemForeignId { add { getAppointmentItemForeignId += value; } remove { getAppointmentItemForeignId -= value; } }
		#endregion
		public void Export(string path) {
			this.innerExporter.Export(path);
		}
		public void Export(Stream stream) {
			this.innerExporter.Export(stream);
		}
		/// <summary>
		/// InnerICalendarExporter.Export(Stream) calls ResetTermination before it starts, so a
		/// Terminate issued before a stream export does not stop that export.
		/// </summary>
		public void Terminate() {
			this.innerExporter.Terminate();
		}
		/// <summary>
		/// Runs once from the constructor and attaches one handler to each of five inner events.
		/// Each handler translates the core arguments and forwards them to this class's public
		/// events.
		/// </summary>
		void SubscribeEvents() {
			this.innerExporter.AppointmentExported += new DevExpress.XtraScheduler.AppointmentExportedEventHandler(OnAppointmentExported);
			this.innerExporter.AppointmentExporting += new DevExpress.XtraScheduler.AppointmentExportingEventHandler(OnAppointmentExporting);
			this.innerExporter.CalendarStructureCreated += new DevExpress.XtraScheduler.iCalendar.iCalendarStructureCreatedEventHandler(OnInnerExporterCalendarStructureCreated);
			this.innerExporter.OnException += new DevExpress.XtraScheduler.ExchangeExceptionEventHandler(OnInnerExporterException);
			this.innerExporter.GetAppointmentForeignId += new DevExpress.XtraScheduler.ExchangeAppointmentEventHandler(OnInnerGetAppointmentForeignId);
		}
		/// <summary>
		/// Copies the engine's Id into the wrapper arguments, lets public handlers replace it, and
		/// writes the result back, so the engine uses whatever id the last handler left. The cast
		/// requires the engine to raise this event with AppointmentItem instances.
		/// </summary>
		void OnInnerGetAppointmentForeignId(object sender, DevExpress.XtraScheduler.ExchangeAppointmentEventArgs e) {
			ExchangeAppointmentItemEventArgs args = new ExchangeAppointmentItemEventArgs((AppointmentItem)e.Appointment);
			args.Id = e.Id;
			RaiseGetAppointmentItemForeignId(args);
			e.Id = args.Id;
		}
		/// <summary>
		/// Copies Handled back so that a public subscriber's choice reaches the inner engine's
		/// exception handling.
		/// </summary>
		void OnInnerExporterException(object sender, DevExpress.XtraScheduler.ExchangeExceptionEventArgs e) {
			ExchangeExceptionEventArgs args = new ExchangeExceptionEventArgs(e.OriginalException);
			RaiseOnException(args);
			e.Handled = args.Handled;
		}
		/// <summary>
		/// The cast holds because the inner CreateCalendarContainer overrides return
		/// ICalendarContainer. A null Calendars value makes the args constructor throw.
		/// </summary>
		void OnInnerExporterCalendarStructureCreated(object sender, DevExpress.XtraScheduler.iCalendar.iCalendarStructureCreatedEventArgs e) {
			RaiseOnCalendarStructureCreated(new ICalendarStructureCreatedEventArgs((ICalendarContainer)e.Calendars));
		}
		/// <summary>
		/// Copying Cancel back lets a public subscriber skip exporting this single appointment.
		/// </summary>
		void OnAppointmentExporting(object sender, DevExpress.XtraScheduler.AppointmentExportingEventArgs e) {
			AppointmentItemExportingEventArgs args = new AppointmentItemExportingEventArgs((AppointmentItem)e.Appointment);
			RaiseOnAppointmentExporting(args);
			e.Cancel = args.Cancel;
		}
		void OnAppointmentExported(object sender, DevExpress.XtraScheduler.AppointmentExportedEventArgs e) {
			RaiseOnAppointmentExported(new AppointmentItemExportedEventArgs((AppointmentItem)e.Appointment));
		}
		/// <summary>
		/// Does nothing when no handler is attached. The four Raise methods below follow the same
		/// pattern.
		/// </summary>
		void RaiseOnException(ExchangeExceptionEventArgs e) {
			if (onException != null)
				onException(this, e);
		}
		void RaiseOnCalendarStructureCreated(ICalendarStructureCreatedEventArgs e) {
			if (onCalendarStructureCreated != null)
				onCalendarStructureCreated(this, e);
		}
		void RaiseOnAppointmentExporting(AppointmentItemExportingEventArgs e) {
			if (onAppointmentExporting != null)
				onAppointmentExporting(this, e);
		}
		void RaiseOnAppointmentExported(AppointmentItemExportedEventArgs e) {
			if (onAppointmentExported != null)
				onAppointmentExported(this, e);
		}
		void RaiseGetAppointmentItemForeignId(ExchangeAppointmentItemEventArgs e) {
			if (getAppointmentItemForeignId != null)
				getAppointmentItemForeignId(this, e);
		}
	}
	#endregion
	#region ICalendarImporter
	/// <summary>
	/// Importer counterpart of ICalendarExporter. It also exposes Encoding, time-zone customization
	/// and ProcessCalendars for a container that has already been parsed.
	/// </summary>
	public class ICalendarImporter {
		#region Fields
		InnerICalendarImporter innerImporter;
		AppointmentItemImportingEventHandler onAppointmentImporting;
		AppointmentItemImportedEventHandler onAppointmentImported;
		ExchangeExceptionEventHandler onException;
		ICalendarStructureCreatedEventHandler onCalendarStructureCreated;
		CustomizeConvertedTimeZoneHandler onCustomizeConvertedTimeZone;
		ExchangeAppointmentItemEventHandler getAppointmentItemForeignId;
		#endregion
		public ICalendarImporter(SchedulerControl scheduler) {
			// The inner importer decides between bound and unbound mode here, from the scheduler's
			// current AppointmentItems state.
			this.innerImporter = new InnerICalendarImporter(scheduler);
			SubscribeEvents();
		}
		#region Properties
		public string CustomPropertyIdentifier { get { return innerImporter.CustomPropertyIdentifier; } set { innerImporter.CustomPropertyIdentifier = value; } }
		public Encoding Encoding { get { return innerImporter.Encoding; } set { innerImporter.Encoding = value; } }
		public bool IsTermination { get { return innerImporter.IsTermination; } }
		public int SourceObjectCount { get { return innerImporter.SourceObjectCount; } }
		#endregion
		#region Events
		public event AppointmentItemImportingEventHandler AppointmentItemImporting { add { onAppointmentImporting += value; } remove { onAppointmentImporting -= value; } }
		public event AppointmentItemImportedEventHandler AppointmentItemImported { add { onAppointmentImported += value; } remove { onAppointmentImported -= value; } }
		public event ExchangeExceptionEventHandler OnException { add { onException += value; } remove { onException -= value; } }
		public event ICalendarStructureCreatedEventHandler OnCalendarStructureCreated { add { onCalendarStructureCreated += value; } remove { onCalendarStructureCreated -= value; } }
		public event CustomizeConvertedTimeZoneHandler OnCustomizeConvertedTimeZone { add { onCustomizeConvertedTimeZone += value; } remove { onCustomizeConvertedTimeZone -= value; } }
		public event ExchangeAppointmentItemEventHandler GetAppointmentItemForeignId { add { getAppointmentItemForeignId += value; } remove { getAppointmentItemForeignId -= value; } }
		#endregion
		public void Import(string path) {
			this.innerImporter.Import(path);
		}
		public void Import(Stream stream) {
			this.innerImporter.Import(stream);
		}
		public void Terminate() {
			this.innerImporter.Terminate();
		}
		/// <summary>
		/// Passes an already-built calendar container to the inner importer instead of parsing a
		/// path or stream.
		/// </summary>
		public void ProcessCalendars(ICalendarContainer calendars) {
			this.innerImporter.ProcessCalendars(calendars);
		}
		void SubscribeEvents() {
			this.innerImporter.AppointmentImported += new DevExpress.XtraScheduler.AppointmentImportedEventHandler(OnAppointmentImported);
			this.innerImporter.AppointmentImporting += new DevExpress.XtraScheduler.AppointmentImportingEventHandler(OnAppointmentImporting);
			this.innerImporter.CalendarStructureCreated += new DevExpress.XtraScheduler.iCalendar.iCalendarStructureCreatedEventHandler(OnInnerImporterCalendarStructureCreated);
			this.innerImporter.CustomizeConvertedTimeZone += new DevExpress.XtraScheduler.iCalendar.CustomizeConvertedTimeZoneHandler(OnInnerCustomizeConvertedTimeZone);
			this.innerImporter.OnException += new DevExpress.XtraScheduler.ExchangeExceptionEventHandler(OnInnerImporterException);
			this.innerImporter.GetAppointmentForeignId += new DevExpress.XtraScheduler.ExchangeAppointmentEventHandler(OnInnerGetAppointmentForeignId);
		}
		void OnInnerGetAppointmentForeignId(object sender, DevExpress.XtraScheduler.ExchangeAppointmentEventArgs e) {
			ExchangeAppointmentItemEventArgs args = new ExchangeAppointmentItemEventArgs((AppointmentItem)e.Appointment);
			args.Id = e.Id;
			RaiseGetAppointmentItemForeignId(args);
			e.Id = args.Id;
		}
		/// <summary>
		/// Round-trips the time zone: public handlers may replace args.TimeZone, and the inner
		/// engine then receives that replacement.
		/// </summary>
		void OnInnerCustomizeConvertedTimeZone(object sender, DevExpress.XtraScheduler.iCalendar.TimeZoneCustomizationEventArgs e) {
			TimeZoneCustomizationEventArgs args = new TimeZoneCustomizationEventArgs(e.TimeZone);
			RaiseOnCustomizeConvertedTimeZone(args);
			e.TimeZone = args.TimeZone;
		}
		void OnInnerImporterException(object sender, DevExpress.XtraScheduler.ExchangeExceptionEventArgs e) {
			ExchangeExceptionEventArgs args = new ExchangeExceptionEventArgs(e.OriginalException);
			RaiseOnException(args);
			e.Handled = args.Handled;
		}
		void OnInnerImporterCalendarStructureCreated(object sender, DevExpress.XtraScheduler.iCalendar.iCalendarStructureCreatedEventArgs e) {
			RaiseOnCalendarStructureCreated(new ICalendarStructureCreatedEventArgs((ICalendarContainer)e.Calendars));
		}
		/// <summary>
		/// Copying Cancel back lets a subscriber keep this appointment out of the import.
		/// </summary>
		void OnAppointmentImporting(object sender, DevExpress.XtraScheduler.AppointmentImportingEventArgs e) {
			AppointmentItemImportingEventArgs args = new AppointmentItemImportingEventArgs((AppointmentItem)e.Appointment);
			RaiseOnAppointmentImporting(args);
			e.Cancel = args.Cancel;
		}
		void OnAppointmentImported(object sender, DevExpress.XtraScheduler.AppointmentImportedEventArgs e) {
			RaiseOnAppointmentImported(new AppointmentItemImportedEventArgs((AppointmentItem)e.Appointment));
		}
		void RaiseOnException(ExchangeExceptionEventArgs e) {
			if (onException != null)
				onException(this, e);
		}
		void RaiseOnCalendarStructureCreated(ICalendarStructureCreatedEventArgs e) {
			if (onCalendarStructureCreated != null)
				onCalendarStructureCreated(this, e);
		}
		void RaiseOnAppointmentImporting(AppointmentItemImportingEventArgs e) {
			if (onAppointmentImporting != null)
				onAppointmentImporting(this, e);
		}
		void RaiseOnAppointmentImported(AppointmentItemImportedEventArgs e) {
			if (onAppointmentImported != null)
				onAppointmentImported(this, e);
		}
		void RaiseOnCustomizeConvertedTimeZone(TimeZoneCustomizationEventArgs e) {
			if (onCustomizeConvertedTimeZone != null)
				onCustomizeConvertedTimeZone(this, e);
		}
		void RaiseGetAppointmentItemForeignId(ExchangeAppointmentItemEventArgs e) {
			if (getAppointmentItemForeignId != null)
				getAppointmentItemForeignId(this, e);
		}
	}
	#endregion
}
namespace DevExpress.Xpf.Scheduling {
	#region ExchangeAppointmentItemEventArgs
	/// <summary>
	/// Carries an appointment plus a replaceable foreign id. Id is null until set, and both
	/// wrappers fill it from the engine before raising.
	/// </summary>
	public class ExchangeAppointmentItemEventArgs : AppointmentItemEventArgs {
		#region Fields
		object id;
		#endregion
		public ExchangeAppointmentItemEventArgs(AppointmentItem apt)
			: base(apt) {
		}
		#region Properties
		public object Id { get { return id; } set { id = value; } }
		#endregion
	}
	#endregion
	#region ExchangeExceptionEventArgs
	/// <summary>
	/// Handled starts false, so an exception is reported as unhandled unless a subscriber sets it.
	/// </summary>
	public class ExchangeExceptionEventArgs : EventArgs {
		#region Fields
		bool handled;
		Exception originalException;
		#endregion
		public ExchangeExceptionEventArgs(Exception originalException) {
			this.originalException = originalException;
		}
		#region Properties
		public Exception OriginalException { get { return originalException; } }
		public bool Handled { get { return handled; } set { handled = value; } }
		#endregion
	}
	#endregion
}
namespace DevExpress.Xpf.Scheduling.Internal {
	#region InnerICalendarImporter
	/// <summary>
	/// Scheduler-specific importer engine. It creates AppointmentItem instances and sends every
	/// finished appointment through AddAppointment, which either adds it at once or buffers it.
	/// </summary>
	public class InnerICalendarImporter : iCalendarImporter {
		readonly SchedulerControl scheduler;
		UnboundModeImportManager unboundImportManager;
		bool isUnboundMode;
		/// <summary>
		/// The scheduler must be assigned before Initialize, because the Initialize override reads
		/// scheduler.AppointmentItems; reversing these lines would throw.
		/// </summary>
		public InnerICalendarImporter(SchedulerControl scheduler) {
			this.scheduler = scheduler;
			Initialize(scheduler.TimeZoneEngine);
		}
		/// <summary>
		/// Clears any earlier termination request before parsing, so a Terminate from a previous
		/// run does not stop this one.
		/// </summary>
		public override void Import(Stream stream) {
			ResetTermination();
			ImportCore(stream);
		}
		/// <summary>
		/// Single entry point used by CommitImport, ImportDeletedOccurrenceCore and
		/// PatternExceptionBinder. In unbound mode it buffers the item until ImportCore finishes;
		/// otherwise it adds the item to the scheduler at once.
		/// </summary>
		internal void AddAppointment(DevExpress.XtraScheduler.Appointment apt) {
			if(isUnboundMode) {
				unboundImportManager.AddAppointment((AppointmentItem)apt);
				return;
			}
			SchedulerAppointmentCrudHelper.AddAppointment(scheduler, (AppointmentItem)apt);
		}
		/// <summary>
		/// The bound or unbound mode is taken once, at initialization. The manager exists only in
		/// unbound mode, and it is safe for it to stay null otherwise because every use first
		/// checks isUnboundMode.
		/// </summary>
		protected internal override void Initialize(TimeZoneEngine timeZoneEngine) {
			base.Initialize(timeZoneEngine);
			isUnboundMode = !scheduler.AppointmentItems.IsBound;
			if(isUnboundMode)
				unboundImportManager = new UnboundModeImportManager();
		}
		protected override DevExpress.XtraScheduler.iCalendar.Native.PatternExceptionCreator CreatePatternExceptionCreator() {
			return new PatternExceptionCreator();
		}
		/// <summary>
		/// Creates each item through the scheduler's CRUD helper. Normal items come back as
		/// created, and any other type has Type set explicitly before it is returned.
		/// </summary>
		protected override DevExpress.XtraScheduler.Appointment CreateAppointmentInstance(DevExpress.XtraScheduler.AppointmentType type) {
			AppointmentItem apt = SchedulerAppointmentCrudHelper.CreateNewAppointmentItem(scheduler);
			if(type == XtraScheduler.AppointmentType.Normal)
				return apt;
			else {
				apt.Type = type;
				return apt;
			}
		}
		protected override IEnumerable<DevExpress.XtraScheduler.Resource> GetResources() {
			return scheduler.ResourceItems;
		}
		/// <summary>
		/// Custom fields are filled only in bound mode, because the field mappings come from the
		/// data source's AppointmentSourceObjectManager. CancelUpdate in the finally block closes
		/// the update batch even if InitCustomFields throws.
		/// </summary>
		protected override void InitAppointmentCustomFields(DevExpress.XtraScheduler.Appointment apt, iCalendarPropertyCollection customProperties) {
			if(!scheduler.AppointmentItems.IsBound)
				return;
			iCalendarCustomFieldExchangeHelper helper = new iCalendarCustomFieldExchangeHelper(CustomPropertyIdentifier);
			((DevExpress.Utils.IBatchUpdateable)apt).BeginUpdate();
			try {
				helper.InitCustomFields(((DevExpress.XtraScheduler.IPersistentObject)apt).CustomFields,
				   ((DataSource)scheduler.DataSource).AppointmentSourceObjectManager.ActualMappings, customProperties);
			} finally {
				((DevExpress.Utils.IBatchUpdateable)apt).CancelUpdate();
			}
		}
		protected override DevExpress.XtraScheduler.IAppointmentStatus GetStatusByType(DevExpress.XtraScheduler.AppointmentStatusType statusType) {
			return scheduler.StatusItems.GetByType(statusType);
		}
		/// <summary>
		/// Only base appointments are added. A pattern is also registered with the Binder under its
		/// VEvent so that exceptions parsed later can be attached to it, and AfterImport runs last
		/// for every appointment.
		/// </summary>
		protected internal override void CommitImport(DevExpress.XtraScheduler.Appointment apt, DevExpress.XtraScheduler.iCalendar.Components.VEvent ev) {
			if(apt.IsBase)
				AddAppointment(apt);
			if(apt.Type == XtraScheduler.AppointmentType.Pattern)
				Binder.RegisterAppointmentPattern(ev, apt);
			AfterImport(apt, ev);
		}
		/// <summary>
		/// Gives the binder this importer so that exceptions it registers reach AddAppointment and
		/// follow the same bound or unbound path.
		/// </summary>
		protected internal override DevExpress.XtraScheduler.iCalendar.Native.PatternExceptionBinder CreatePatternExceptionBinder() {
			return new PatternExceptionBinder(this);
		}
		protected internal override void ImportDeletedOccurrenceCore(DevExpress.XtraScheduler.Appointment exception) {
			AddAppointment(exception);
		}
		/// <summary>
		/// After the base parse, unbound mode moves the buffered items into AppointmentItems in the
		/// order they arrived. It then clears the buffer so a later Import does not add them twice.
		/// </summary>
		protected internal override void ImportCore(Stream stream) {
			base.ImportCore(stream);
			if(isUnboundMode) {
				foreach(AppointmentItem item in unboundImportManager.Appointments)
					scheduler.AppointmentItems.Add(item);
				unboundImportManager.Appointments.Clear();
			}
		}
		/// <summary>
		/// Maps the core's empty-resource marker to the WPF empty resource. For example, a single
		/// id equal to ResourceEmpty.Id becomes ResourceItemEmpty.Id, while two ids, or one real
		/// id, go to the base implementation.
		/// </summary>
		protected override void SetAppointmentResourceIds(DevExpress.XtraScheduler.Appointment apt, DevExpress.XtraScheduler.AppointmentResourceIdCollection resourceIds) {
			if(resourceIds.Count == 1 && resourceIds.First() == XtraScheduler.ResourceEmpty.Id)
				apt.ResourceIds.Add(ResourceItemEmpty.Id);
			else
				base.SetAppointmentResourceIds(apt, resourceIds);
		}
		/// <summary>
		/// Returns the WPF container subclass that the public wrappers cast e.Calendars to.
		/// </summary>
		protected internal override iCalendarContainer CreateCalendarContainer() {
			return new ICalendarContainer();
		}
	}
	#endregion
}
namespace DevExpress.Xpf.Scheduling.iCalendar {
	#region ICalendarStructureCreatedEventArgs
	/// <summary>
	/// Rejects a null container at construction, so Calendars is never null for subscribers.
	/// </summary>
	public class ICalendarStructureCreatedEventArgs : EventArgs {
		#region Fields
		ICalendarContainer calendars;
		#endregion
		public ICalendarStructureCreatedEventArgs(ICalendarContainer calendars) {
			if(calendars == null)
				Exceptions.ThrowArgumentNullException("calendars");
			this.calendars = calendars;
		}
		#region Properties
		public ICalendarContainer Calendars { get { return calendars; } }
		#endregion
	}
	#endregion
}
namespace DevExpress.Xpf.Scheduling.Internal {
	#region ICalendarContainer
	/// <summary>
	/// Exists so that containers created by both inner engines pass the ICalendarContainer casts in
	/// the public wrappers.
	/// </summary>
	public class ICalendarContainer : iCalendarContainer {
		public ICalendarContainer() {
		}
	}
	#endregion
	#region InnerICalendarExporter
	/// <summary>
	/// Scheduler-specific exporter engine. It resolves statuses and labels through the scheduler's
	/// item collections.
	/// </summary>
	public class InnerICalendarExporter : iCalendarExporter {
		readonly SchedulerControl scheduler;
		public InnerICalendarExporter(SchedulerControl scheduler)
			: this(scheduler, scheduler.AppointmentItems) { }
		/// <summary>
		/// Initialize runs before the list is filled. Capacity is set to the number of base items
		/// so AddRange does not grow the list step by step. For example, 10 items of which 3 are
		/// base give a capacity of 3 and 3 exported sources.
		/// </summary>
		public InnerICalendarExporter(SchedulerControl scheduler, AppointmentItemCollection appointments) {
			this.scheduler = scheduler;
			Initialize(scheduler.TimeZoneEngine);
			this.Appointments.Capacity = appointments.Count(apt => apt.IsBase);
			this.Appointments.AddRange((from apt in appointments where apt.IsBase select apt).ToList());
		}
		public override void Export(Stream stream) {
			ResetTermination();
			ExportCore(stream);
		}
		/// <summary>
		/// Counts every item in the scheduler's AppointmentItems, not only the base items copied in
		/// the constructor.
		/// </summary>
		protected internal override int CalculateSourceObjectCount() {
			return scheduler.AppointmentItems.Count;
		}
		protected internal override DevExpress.XtraScheduler.AppointmentStatusType GetStatusTypeById(object statusId) {
			return scheduler.StatusItems.GetById(statusId).Type;
		}
		protected internal override DevExpress.XtraScheduler.IAppointmentLabel GetLabelById(object labelId) {
			return scheduler.LabelItems.GetById(labelId);
		}
		protected internal override iCalendarContainer CreateCalendarContainer() {
			return new ICalendarContainer();
		}
	}
	#endregion
}
namespace DevExpress.Xpf.Scheduling.iCalendar {
	#region AppointmentItemExportedEventArgs
	/// <summary>
	/// Raised after an appointment is written. It carries no way to cancel the export.
	/// </summary>
	public class AppointmentItemExportedEventArgs : AppointmentItemEventArgs {
		public AppointmentItemExportedEventArgs(AppointmentItem apt)
			: base(apt) {
		}
	}
	#endregion
	#region AppointmentItemExportingEventArgs
	/// <summary>
	/// Inherits Cancel, which ICalendarExporter copies back to the engine to skip this appointment.
	/// </summary>
	public class AppointmentItemExportingEventArgs : AppointmentItemCancelEventArgs {
		public AppointmentItemExportingEventArgs(AppointmentItem apt)
			: base(apt) {
		}
	}
	#endregion
}
namespace DevExpress.Xpf.Scheduling.Internal {
	#region PatternExceptionBinder
	/// <summary>
	/// Attaches parsed exceptions to their patterns and routes them through the importer's
	/// AddAppointment.
	/// </summary>
	public class PatternExceptionBinder : DevExpress.XtraScheduler.iCalendar.Native.PatternExceptionBinder {
		InnerICalendarImporter importer;
		public PatternExceptionBinder(InnerICalendarImporter importer)
			: base() {
			this.importer = importer;
		}
		/// <summary>
		/// The pattern link is set on the inner appointment before AddAppointment, so the item
		/// already points to its pattern when it is buffered or added to the scheduler.
		/// </summary>
		protected internal override void RegisterException(DevExpress.XtraScheduler.Appointment aptPattern, DevExpress.XtraScheduler.Appointment exception) {
			((AppointmentItem)exception).InnerAppointment.RecurrencePattern = aptPattern;
			importer.AddAppointment(exception);
		}
	}
	#endregion
	#region PatternExceptionCreator
	/// <summary>
	/// Makes patterns and exceptions as AppointmentItem instances, so the AppointmentItem casts in
	/// the importer and binder hold.
	/// </summary>
	public class PatternExceptionCreator : DevExpress.XtraScheduler.iCalendar.Native.PatternExceptionCreator {
		protected override DevExpress.XtraScheduler.Appointment CreateAppointment() {
			return new AppointmentItem(DevExpress.XtraScheduler.AppointmentType.Pattern);
		}
		/// <summary>
		/// Builds an exception linked to its pattern at the given recurrence index, which
		/// identifies the occurrence in the pattern's series that it replaces.
		/// </summary>
		protected override DevExpress.XtraScheduler.Appointment CreatePatternExceptionCore(DevExpress.XtraScheduler.Appointment pattern, int index) {
			AppointmentItem result = new AppointmentItem(DevExpress.XtraScheduler.AppointmentType.Exception);
			result.InnerAppointment.RecurrencePattern = pattern;
			result.InnerAppointment.RecurrenceIndex = index;
			return result;
		}
	}
	#endregion
	#region UnboundModeImportManager
	/// <summary>
	/// Buffers appointments during an unbound import. Patterns and their occurrences are grouped by
	/// RecurrenceInfoId in a lazily created cache.
	/// </summary>
	public class UnboundModeImportManager {
		AppointmentItemCollection appointments;
		Dictionary<object, XtraScheduler.Data.RecurrentAppointmentInfo> recurrentAptCache;
		public UnboundModeImportManager() {
			this.appointments = new AppointmentItemCollection();
		}
		internal AppointmentItemCollection Appointments { get { return appointments; } }
		/// <summary>
		/// Created on first use, so an import that contains only normal items never allocates it.
		/// </summary>
		Dictionary<object, XtraScheduler.Data.RecurrentAppointmentInfo> RecurrentAptCache {
			get { return recurrentAptCache != null ? recurrentAptCache : recurrentAptCache = new Dictionary<object, XtraScheduler.Data.RecurrentAppointmentInfo>(); }
		}
		/// <summary>
		/// Normal and DeletedOccurrence items are only buffered. Patterns and changed or ordinary
		/// occurrences also update the RecurrentAppointmentInfo for their RecurrenceInfoId, and
		/// GetOrAdd creates that entry whichever arrives first, so an occurrence that precedes its
		/// pattern is still grouped with it. Any other type is disposed and never buffered. The new
		/// RecurrentAppointmentInfo argument is built on every call, even when the key already
		/// exists.
		/// </summary>
		public void AddAppointment(AppointmentItem apt) {
			XtraScheduler.Data.RecurrentAppointmentInfo info;
			object infoId;
			switch(apt.Type) {
				case XtraScheduler.AppointmentType.Normal:
				case XtraScheduler.AppointmentType.DeletedOccurrence:
					appointments.Add(apt);
					break;
				case XtraScheduler.AppointmentType.Pattern:
					infoId = apt.RecurrenceInfoId;
					info = DevExpress.XtraScheduler.Internal.DictionaryExt.GetOrAdd(RecurrentAptCache, infoId, new XtraScheduler.Data.RecurrentAppointmentInfo());
					info.Pattern = apt;
					appointments.Add(apt);
					break;
				case XtraScheduler.AppointmentType.ChangedOccurrence:
				case XtraScheduler.AppointmentType.Occurrence:
					infoId = apt.RecurrenceInfoId;
					info = DevExpress.XtraScheduler.Internal.DictionaryExt.GetOrAdd(RecurrentAptCache, infoId, new XtraScheduler.Data.RecurrentAppointmentInfo());
					info.AddException(apt);
					appointments.Add(apt);
					break;
				default:
					apt.Dispose();
					break;
			}
		}
	}
	#endregion
}
namespace DevExpress.Xpf.Scheduling.Internal {
	#region DragViewModelResourceCalculatorBase
	/// <summary>
	/// Base for the strategies that choose a resource while an appointment is dragged. The factory
	/// hands out shared instances, so a caller must set every Context value it needs before calling
	/// CreateResource, because earlier values remain.
	/// </summary>
	internal abstract class DragViewModelResourceCalculatorBase {
		public abstract ResourceItem CreateResource();
		DragViewModelResourceCalculatorContext context = new DragViewModelResourceCalculatorContext();
		public DragViewModelResourceCalculatorContext Context { get { return context; } }
	}
	#region DragViewModelDistanceResourceCalculator
	/// <summary>
	/// Keeps the dragged item's offset from the primary resource. For example, with visible
	/// resources [A,B,C,D], current C (2), old primary A (0) and new primary B (1), the index is
	/// 2+1-0=3, which is D. A new primary of D gives 5, clamped to 3.
	/// </summary>
	internal class DragViewModelDistanceResourceCalculator : DragViewModelResourceCalculatorBase {
		public override ResourceItem CreateResource() {
			IList<ResourceItem> resources = Context.VisibleResources;
			int currentIndex = GetResourceIndex(resources, Context.CurrentResource);
			int oldPrimaryIndex = GetResourceIndex(resources, Context.OldPrimaryResource);
			int newPrimaryIndex = GetResourceIndex(resources, Context.NewPrimaryResource);
			// IndexOf returns -1 for a resource that is not visible, and the Max clamps such
			// results up to 0. Only an empty list gives -1, since then the upper bound Count-1 is
			// -1, and that case returns the empty resource.
			int newIndex = Math.Min(Math.Max(0, currentIndex + newPrimaryIndex - oldPrimaryIndex), resources.Count - 1);
			return (newIndex == -1) ? ResourceItemEmpty.Resource : resources[newIndex];
		}
		int GetResourceIndex(IList<ResourceItem> resources, ResourceItem resource) {
			return resources.IndexOf(resource);
		}
	}
	#endregion
	#region DragViewModelResourceCalculatorContext
	/// <summary>
	/// Input values shared by the calculators. The caller fills them, and the calculators only read
	/// them.
	/// </summary>
	internal class DragViewModelResourceCalculatorContext {
		public bool HasResources { get; set; }
		public IList<ResourceItem> VisibleResources { get; set; }
		public ResourceItem CurrentResource { get; set; }
		public ResourceItem OldPrimaryResource { get; set; }
		public ResourceItem NewPrimaryResource { get; set; }
	}
	#endregion
	#region DragViewModelResourceCalculatorFactory
	/// <summary>
	/// Holds one instance of each calculator for the process. GetCalculator relies on list
	/// positions: 0 is empty, 1 is simple and 2 is distance, so the order in CreateCalculators must
	/// not change.
	/// </summary>
	internal static class DragViewModelResourceCalculatorFactory {
		static List<DragViewModelResourceCalculatorBase> CreateCalculators() {
			return new List<DragViewModelResourceCalculatorBase>() 
				{ new EmptyDragViewModelResourceCalculator(),
				  new SimpleDragViewModelResourceCalculator(), 
				  new DragViewModelDistanceResourceCalculator()};
		}
		static List<DragViewModelResourceCalculatorBase> calculators = CreateCalculators();
		/// <summary>
		/// Without grouping, the empty calculator is returned whatever keepResourceDistance is.
		/// </summary>
		public static DragViewModelResourceCalculatorBase GetCalculator(bool hasGrouping, bool keepResourceDistance) {
			if (!hasGrouping)
				return calculators[0];
			if (keepResourceDistance)
				return calculators[2];
			return calculators[1];
		}
	}
	#endregion
	#region EmptyDragViewModelResourceCalculator
	/// <summary>
	/// Ignores the context and always returns the empty resource, for views without resource
	/// grouping.
	/// </summary>
	internal class EmptyDragViewModelResourceCalculator : DragViewModelResourceCalculatorBase {
		public override ResourceItem CreateResource() {
			return ResourceItemEmpty.Resource;
		}
	}
	#endregion
	#region SimpleDragViewModelResourceCalculator
	/// <summary>
	/// Moves the appointment to the new primary resource. It returns null if the caller never set
	/// NewPrimaryResource.
	/// </summary>
	internal class SimpleDragViewModelResourceCalculator : DragViewModelResourceCalculatorBase {
		public override ResourceItem CreateResource() {
			return Context.NewPrimaryResource;
		}
	}
	#endregion
	#endregion
}
