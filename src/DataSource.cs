/*
 * Exposes four scheduler data sources (appointments, resources, labels and statuses) and their
 * field mappings as WPF dependency properties, and hands each source and mapping pair to its own
 * source object manager. When a scheduler is attached, the mappings are frozen and given to the
 * managers, objects are loaded, and the scheduler queues storage change processing. A source
 * changed later always notifies its manager, but reloads only once the attached scheduler is
 * initialized. Replacing a mapping, or the resource sharing flag, after attachment throws outside
 * design mode. A new appointment's source object is obtained through the CreateSourceObject event.
 */
using System;
using System.ComponentModel;
using System.Windows;
using DevExpress.Mvvm.Native;
using DevExpress.Utils.Design.DataAccess;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Scheduling {
	[DataAccessMetadata("TypedDataSet,EntityFramework,EFCore,IEnumerable")]
	public class DataSource : DXFrameworkContentElement, IDataSourceBase {
		public static readonly DependencyProperty AppointmentMappingsProperty;
		public static readonly DependencyProperty AppointmentsSourceProperty;
		public static readonly DependencyProperty AppointmentLabelMappingsProperty;
		public static readonly DependencyProperty AppointmentLabelsSourceProperty;
		public static readonly DependencyProperty AppointmentStatusesSourceProperty;
		public static readonly DependencyProperty AppointmentStatusMappingsProperty;
		public static readonly DependencyProperty ResourceMappingsProperty;
		public static readonly DependencyProperty ResourcesSourceProperty;
		public static readonly DependencyProperty DateTimeSavingModeProperty;
		public static readonly DependencyProperty ResourceSharingProperty;
		/// <summary>
		/// Source properties get change callbacks, while the mapping properties and ResourceSharing
		/// get coercion callbacks that reject new values once a scheduler is attached. Defaults are
		/// null for sources and mappings, InEachTimeZone for the saving mode and false for sharing.
		/// </summary>
		static DataSource() {
			var registrator = Mvvm.UI.Native.DependencyPropertyRegistrator<DataSource>.New().OverrideDefaultStyleKey();
			registrator.Register(ds => ds.AppointmentsSource, out AppointmentsSourceProperty, null, (ds, oldValue, newValue) => ds.OnAppointmentsSourceChanged(oldValue, newValue))
				.Register(ds => ds.AppointmentMappings, out AppointmentMappingsProperty, null, (ds, value) => ds.CoerceAppointmentMappings(value))
				.Register(ds => ds.AppointmentLabelsSource, out AppointmentLabelsSourceProperty, null, (ds, oldValue, newValue) => ds.OnAppointmentLabelsSourceChanged(oldValue, newValue))
				.Register(ds => ds.AppointmentLabelMappings, out AppointmentLabelMappingsProperty, null, (ds, value) => ds.CoerceLabelMappings(value))
				.Register(ds => ds.AppointmentStatusesSource, out AppointmentStatusesSourceProperty, null, (ds, oldValue, newValue) => ds.OnAppointmentStatusesSourceChanged(oldValue, newValue))
				.Register(ds => ds.AppointmentStatusMappings, out AppointmentStatusMappingsProperty, null, (ds, value) => ds.CoerceStatusMappings(value))
				.Register(ds => ds.ResourcesSource, out ResourcesSourceProperty, null, (ds, oldValue, newValue) => ds.OnResourcesSourceChanged(oldValue, newValue))
				.Register(ds => ds.ResourceMappings, out ResourceMappingsProperty, null, (ds, value) => ds.CoerceResourceMappings(value))
				.Register(ds => ds.DateTimeSavingMode, out DateTimeSavingModeProperty, DateTimeSavingMode.InEachTimeZone, (ds, oldValue, newValue) => ds.OnDateTimeSavingModeChanged(oldValue, newValue))
				.Register(ds => ds.ResourceSharing, out ResourceSharingProperty, false, (ds, value) => ds.CoerceResourceSharing(value))
			;
		}
		/// <summary>
		/// Each manager is given this element as its owner, so all four exist before any property
		/// callback can reach them.
		/// </summary>
		public DataSource() {
			this.AppointmentSourceObjectManager = new AppointmentSourceObjectManager(this);
			this.ResourceSourceObjectManager = new ResourceSourceObjectManager(this);
			this.LabelSourceObjectManager = new LabelSourceObjectManager(this);
			this.StatusSourceObjectManager = new StatusSourceObjectManager(this);
		}
		[Category("Data")]
		public object AppointmentsSource {
			get { return this.GetValue(AppointmentsSourceProperty); }
			set { SetValue(AppointmentsSourceProperty, value); }
		}
		[Category("Data"), TypeConverter(typeof(ExpandableObjectConverter))]
		public AppointmentMappings AppointmentMappings {
			get { return (AppointmentMappings)this.GetValue(AppointmentMappingsProperty); }
			set { SetValue(AppointmentMappingsProperty, value); }
		}
		[Category("Data")]
		public object AppointmentLabelsSource {
			get { return this.GetValue(AppointmentLabelsSourceProperty); }
			set { SetValue(AppointmentLabelsSourceProperty, value); }
		}
		[Category("Data"), TypeConverter(typeof(ExpandableObjectConverter))]
		public AppointmentLabelMappings AppointmentLabelMappings {
			get { return (AppointmentLabelMappings)this.GetValue(AppointmentLabelMappingsProperty); }
			set { SetValue(AppointmentLabelMappingsProperty, value); }
		}
		[Category("Data")]
		public object AppointmentStatusesSource {
			get { return this.GetValue(AppointmentStatusesSourceProperty); }
			set { SetValue(AppointmentStatusesSourceProperty, value); }
		}
		[Category("Data"), TypeConverter(typeof(ExpandableObjectConverter))]
		public AppointmentStatusMappings AppointmentStatusMappings {
			get { return (AppointmentStatusMappings)this.GetValue(AppointmentStatusMappingsProperty); }
			set { SetValue(AppointmentStatusMappingsProperty, value); }
		}
		[Category("Data")]
		public object ResourcesSource {
			get { return this.GetValue(ResourcesSourceProperty); }
			set { SetValue(ResourcesSourceProperty, value); }
		}
		[Category("Data"), TypeConverter(typeof(ExpandableObjectConverter))]
		public ResourceMappings ResourceMappings {
			get { return (ResourceMappings)this.GetValue(ResourceMappingsProperty); }
			set { SetValue(ResourceMappingsProperty, value); }
		}
		[Category("Options")]
		public DateTimeSavingMode DateTimeSavingMode {
			get { return (DateTimeSavingMode)this.GetValue(DateTimeSavingModeProperty); }
			set { SetValue(DateTimeSavingModeProperty, value); }
		}
		[Category("Options")]
		public bool ResourceSharing {
			get { return (bool)this.GetValue(ResourceSharingProperty); }
			set { SetValue(ResourceSharingProperty, value); }
		}
		#region internals
		SchedulerControl scheduler;
		/// <summary>
		/// Assigning the same scheduler again is ignored, so the managers are not reset and
		/// reloaded twice for one attachment.
		/// </summary>
		internal SchedulerControl Scheduler {
			get { return scheduler; }
			set {
				if (scheduler == value)
					return;
				scheduler = value;
				OnSchedulerChanged();
			}
		}
		internal AppointmentSourceObjectManager AppointmentSourceObjectManager { get; set; }
		internal ResourceSourceObjectManager ResourceSourceObjectManager { get; set; }
		internal LabelSourceObjectManager LabelSourceObjectManager { get; set; }
		internal StatusSourceObjectManager StatusSourceObjectManager { get; set; }
		#endregion
		#region CreateSourceObject
		[Category("Events")]
		public event EventHandler<CreateSourceObjectEventArgs> CreateSourceObject;
		/// <summary>
		/// All handlers share one argument object, so with several handlers the caller gets
		/// whatever Instance holds after the last one runs. With no handler, it gets the value the
		/// arguments were constructed with.
		/// </summary>
		internal object RaiseCreateSourceObject(AppointmentItem apt) {
			CreateSourceObjectEventArgs e = new CreateSourceObjectEventArgs(apt);
			if (CreateSourceObject != null)
				CreateSourceObject(this, e);
			return e.Instance;
		}
		#endregion
		#region OnSchedulerChanged
		/// <summary>
		/// The managers are told about the new scheduler even when it is null, which detaches them.
		/// Loading, freezing and queuing happen only for a non-null scheduler.
		/// </summary>
		void OnSchedulerChanged() {
			AppointmentSourceObjectManager.Scheduler = Scheduler;
			ResourceSourceObjectManager.Scheduler = Scheduler;
			LabelSourceObjectManager.Scheduler = Scheduler;
			StatusSourceObjectManager.Scheduler = Scheduler;
			if (Scheduler == null)
				return;
			// The mappings are frozen before being handed over. This stops later edits to their
			// contents, while the coercion callbacks stop replacing them outright.
			FreezeMappings();
			this.ResourceSourceObjectManager.Mappings = ResourceMappings;
			this.AppointmentSourceObjectManager.Mappings = AppointmentMappings;
			LabelSourceObjectManager.Mappings = AppointmentLabelMappings;
			StatusSourceObjectManager.Mappings = AppointmentStatusMappings;
			// Resources, labels and statuses are loaded before appointments, so appointments are
			// always the last collection read.
			this.ResourceSourceObjectManager.LoadObjects();
			this.LabelSourceObjectManager.LoadObjects();
			this.StatusSourceObjectManager.LoadObjects();
			this.AppointmentSourceObjectManager.LoadObjects();
			// The view refresh is skipped when no view is active yet. The two queued changes still
			// run so the scheduler picks up both storages.
			if (Scheduler.ActiveView != null)
				Scheduler.ActiveView.Update(UpdateActions.UpdateResources);
			this.Scheduler.QueueApplyChanges(SchedulerChangeType.StorageAppointmentsChanged);
			this.Scheduler.QueueApplyChanges(SchedulerChangeType.StorageResourcesChanged);
		}
		/// <summary>
		/// Unset mappings are null and are skipped by Do; only mapping objects that exist are
		/// frozen.
		/// </summary>
		void FreezeMappings() {
			ResourceMappings.Do(x => x.Freeze());
			AppointmentLabelMappings.Do(x => x.Freeze());
			AppointmentStatusMappings.Do(x => x.Freeze());
			AppointmentMappings.Do(x => x.Freeze());
		}
		#endregion
		#region OnPropertyChanged
		/// <summary>
		/// The notification always happens, even with no scheduler attached. Loading waits for an
		/// initialized scheduler, because an uninitialized one is loaded through OnSchedulerChanged
		/// instead.
		/// </summary>
		void OnAppointmentsSourceChanged(object oldValue, object newValue) {
			this.AppointmentSourceObjectManager.NotifySourceChanged();
			if (this.Scheduler != null && this.Scheduler.IsInitialized) {
				this.AppointmentSourceObjectManager.LoadObjects();
				this.Scheduler.QueueApplyChanges(SchedulerChangeType.StorageAppointmentsChanged);
			}
		}
		/// <summary>
		/// Unlike appointments, a resource change also refreshes the active view's resources. It
		/// uses QueueOrRunApplyChanges rather than only queuing the change.
		/// </summary>
		void OnResourcesSourceChanged(object oldValue, object newValue) {
			this.ResourceSourceObjectManager.NotifySourceChanged();
			if (this.Scheduler != null && this.Scheduler.IsInitialized) {
				this.ResourceSourceObjectManager.LoadObjects();
				Scheduler.ActiveView.Update(UpdateActions.UpdateResources);
				Scheduler.QueueOrRunApplyChanges(SchedulerChangeType.StorageResourcesChanged);
			}
		}
		/// <summary>
		/// Labels and statuses are reloaded without queuing any scheduler change, unlike
		/// appointments and resources.
		/// </summary>
		void OnAppointmentLabelsSourceChanged(object oldValue, object newValue) {
			this.LabelSourceObjectManager.NotifySourceChanged();
			if (this.Scheduler != null && this.Scheduler.IsInitialized) {
				LabelSourceObjectManager.LoadObjects();
			}
		}
		void OnAppointmentStatusesSourceChanged(object oldValue, object newValue) {
			this.StatusSourceObjectManager.NotifySourceChanged();
			if (Scheduler != null && Scheduler.IsInitialized) {
				StatusSourceObjectManager.LoadObjects();
			}
		}
		/// <summary>
		/// This coercion turns any new value into an exception once a scheduler is attached, except
		/// in the designer. For example, assigning new AppointmentMappings after the DataSource is
		/// bound to a SchedulerControl throws, but the same assignment in the designer passes
		/// through unchanged. The four coercions below follow the same rule.
		/// </summary>
		AppointmentMappings CoerceAppointmentMappings(AppointmentMappings value) {
			if (this.Scheduler != null && !DesignerProperties.GetIsInDesignMode(this))
				FreezableBase.ThrowCannotModifyFrozenObject();
			return value;
		}
		ResourceMappings CoerceResourceMappings(ResourceMappings value) {
			if (this.Scheduler != null && !DesignerProperties.GetIsInDesignMode(this))
				FreezableBase.ThrowCannotModifyFrozenObject();
			return value;
		}
		bool CoerceResourceSharing(bool value) {
			if (this.Scheduler != null && !DesignerProperties.GetIsInDesignMode(this))
				FreezableBase.ThrowCannotModifyFrozenObject();
			return value;
		}
		AppointmentLabelMappings CoerceLabelMappings(AppointmentLabelMappings value) {
			if (this.Scheduler != null && !DesignerProperties.GetIsInDesignMode(this))
				FreezableBase.ThrowCannotModifyFrozenObject();
			return value;
		}
		AppointmentStatusMappings CoerceStatusMappings(AppointmentStatusMappings value) {
			if (this.Scheduler != null && !DesignerProperties.GetIsInDesignMode(this))
				FreezableBase.ThrowCannotModifyFrozenObject();
			return value;
		}
		#endregion
		/// <summary>
		/// A missing mapping yields an empty field name rather than null, so callers can treat it
		/// like an unmapped field.
		/// </summary>
		string GetMappingValue(Mapping mapping) {
			if (mapping == null)
				return string.Empty;
			return mapping.FieldName;
		}
		/// <summary>
		/// A converter is wrapped together with the current scheduler. A null result means either
		/// no mapping or a mapping without a converter.
		/// </summary>
		ISchedulerMappingConverter GetMappingConverter(Mapping mapping) {
			if (mapping == null || mapping.Converter == null)
				return null;
			return new SchedulerMappingConverterWrapper(mapping.Converter, this.Scheduler);
		}
		/// <summary>
		/// A missing mapping falls back to None; otherwise the mapping's own behavior is returned.
		/// </summary>
		MappingConversionBehavior GetMappingConversionBehavior(Mapping mapping) {
			if (mapping == null)
				return MappingConversionBehavior.None;
			return mapping.ConversionBehavior;
		}
		void OnDateTimeSavingModeChanged(DateTimeSavingMode oldValue, DateTimeSavingMode newValue) {
		}
	}
}
