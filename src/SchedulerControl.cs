using System;
using System.Globalization;
using System.Windows;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Collections.Generic;
using DevExpress.XtraScheduler.Native;
using DevExpress.Xpf.Core;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Scheduling.Common;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.Reporting;
using DevExpress.Xpf.Utils.About;
using DevExpress.Mvvm;
using DevExpress.Xpf.Editors.Flyout;
using DevExpress.Xpf.Scheduling.Input;
using DevExpress.Xpf.Scheduling.Visual;
using System.Diagnostics.CodeAnalysis;
using DevExpress.Xpf.Bars;
using DevExpress.Utils;
using System.Windows.Controls.Primitives;
using DevExpress.XtraScheduler;
#if SL
#else
using Settings = DevExpress.XtraScheduler.Native.RemindersSettings; using ISchedulerWindowsFormsFontCacheProvider = DevExpress.XtraScheduler.Drawing.ISchedulerFontCacheProvider;
#endif
namespace DevExpress.Xpf.Scheduling {
	public partial class SchedulerControl : SchedulerControlBase, ITimeZoneHost, IAppointmentFlyoutProvider {
		public static readonly DependencyProperty ActiveViewProperty;
		static readonly DependencyPropertyKey ActiveViewPropertyKey;
		public static readonly DependencyProperty ActiveViewIndexProperty;
		public static readonly DependencyProperty OptionsContextMenuProperty;
		public static readonly DependencyProperty OptionsWindowsProperty;
		public static readonly DependencyProperty CommandsProperty;
		public static readonly DependencyProperty AllowAppointmentCreateProperty;
		public static readonly DependencyProperty AllowAppointmentEditProperty;
		public static readonly DependencyProperty AllowAppointmentDeleteProperty;
		public static readonly DependencyProperty AllowAppointmentDragBetweenResourcesProperty;
		public static readonly DependencyProperty AllowAppointmentConflictsProperty;
		public static readonly DependencyProperty AllowAppointmentMultiSelectProperty;
		public static readonly DependencyProperty AllowCellMultiSelectProperty;
		public static readonly DependencyProperty AllowInplaceEditorProperty;
		public static readonly DependencyProperty AllowAppointmentResizeProperty;
		public static readonly DependencyProperty AllowAppointmentDragProperty;
		public static readonly DependencyProperty AllowAppointmentCopyProperty;
		public static readonly DependencyProperty AllowRemindersProperty;
		public static readonly DependencyProperty DataSourceProperty;
		public static readonly DependencyProperty StartProperty;
		public static readonly DependencyProperty GroupTypeProperty;
		public static readonly DependencyProperty FirstDayOfWeekProperty;
		public static readonly DependencyProperty WorkDaysProperty;
		public static readonly DependencyProperty WorkTimeProperty;
		public static readonly DependencyProperty TimeZoneProperty;
		public static readonly DependencyProperty SelectedResourceProperty;
		public static readonly DependencyProperty SelectedResourceSourceProperty;
		public static readonly DependencyProperty SelectedIntervalProperty;
		public static readonly DependencyProperty AppointmentSearchIntervalProperty;
		public static readonly DependencyProperty LimitIntervalProperty;
		public static readonly DependencyProperty VisibleIntervalsProperty;
		static readonly DependencyPropertyKey VisibleIntervalsPropertyKey;
		public static readonly DependencyProperty IsDataManipulationAllowedProperty;
		static readonly DependencyPropertyKey IsDataManipulationAllowedPropertyKey;
		public static readonly DependencyProperty ShowBorderProperty;
		public static readonly DependencyProperty MessageBoxServiceProperty;
		public static readonly DependencyProperty CommandBarStyleProperty;
		public static readonly DependencyProperty ResourceBrushSchemasProperty;
		public static readonly DependencyProperty LabelColorsProperty;
		public static readonly DependencyProperty KeepResourceDistanceOnAppointmentDragProperty;
		public static readonly DependencyProperty AppointmentDragModeProperty;
		public static readonly DependencyProperty AppointmentResizeModeProperty;
		public static readonly DependencyProperty DefaultReminderTimeProperty;
		public static readonly DependencyProperty FlyoutContentTemplateProperty;
		public static readonly DependencyProperty SchedulerPrintAdapterProperty;
		static readonly DependencyPropertyKey SchedulerPrintAdapterPropertyKey;
		public static readonly DependencyProperty ActualGroupTypeProperty;
		static readonly DependencyPropertyKey ActualGroupTypePropertyKey;
		public static readonly DependencyProperty VisibleResourcesProperty;
		static readonly DependencyPropertyKey VisibleResourcesPropertyKey;
		public static readonly DependencyProperty SelectedAppointmentsSourceProperty;
		public static readonly DependencyProperty RemindersCheckIntervalProperty;
		public static readonly DependencyProperty OptionsDefaultContextMenuProperty;
		public static readonly DependencyProperty OptionsDefaultContextMenuTemplateProperty;
		static SchedulerControl() {
			Mvvm.UI.Native.DependencyPropertyRegistrator<SchedulerControl>.New().OverrideDefaultStyleKey()
				.RegisterReadOnly(d => d.ActiveView, out ActiveViewPropertyKey, out ActiveViewProperty, null, OnActiveViewPropertyChanged)
				.Register(d => d.ActiveViewIndex, out ActiveViewIndexProperty, -1, OnActiveViewIndexPropertyChanged)
				.Register(d => d.OptionsContextMenu, out OptionsContextMenuProperty, null, OnOptionsContextMenuPropertyChanged, CoerceOptionsContextMenuProperty)
				.Register(d => d.OptionsWindows, out OptionsWindowsProperty, null, OnOptionsWindowsPropertyChanged, CoerceOptionsWindowsProperty)
				.Register(d => d.Commands, out CommandsProperty, null, OnCommandsPropertyChanged, CoerceCommandsProperty)
				.Register(d => d.AllowAppointmentCreate, out AllowAppointmentCreateProperty, true)
				.Register(d => d.AllowAppointmentEdit, out AllowAppointmentEditProperty, true)
				.Register(d => d.AllowAppointmentDelete, out AllowAppointmentDeleteProperty, true)
				.Register(d => d.AllowAppointmentDragBetweenResources, out AllowAppointmentDragBetweenResourcesProperty, true)
				.Register(d => d.AllowAppointmentConflicts, out AllowAppointmentConflictsProperty, true)
				.Register(d => d.AllowAppointmentMultiSelect, out AllowAppointmentMultiSelectProperty, true, OnAllowAppointmentMultiSelectPropertyChanged)
				.Register(d => d.AllowCellMultiSelect, out AllowCellMultiSelectProperty, true, OnAllowCellMultiSelectPropertyChanged)
				.Register(d => d.AllowInplaceEditor, out AllowInplaceEditorProperty, true)
				.Register(d => d.AllowAppointmentResize, out AllowAppointmentResizeProperty, true)
				.Register(d => d.AllowAppointmentDrag, out AllowAppointmentDragProperty, true)
				.Register(d => d.AllowAppointmentCopy, out AllowAppointmentCopyProperty, true)
				.Register(d => d.AllowReminders, out AllowRemindersProperty, true)
				.Register(d => d.DataSource, out DataSourceProperty, null, OnDataSourcePropertyChanged)
				.Register(d => d.Start, out StartProperty, DateTime.Today, OnStartPropertyChanged)
				.Register(d => d.GroupType, out GroupTypeProperty, SchedulerGroupType.None, OnGroupTypePropertyChanged)
				.Register(d => d.FirstDayOfWeek, out FirstDayOfWeekProperty, DayOfWeek.Sunday, OnFirstDayOfWeekPropertyChanged)
				.Register(d => d.WorkDays, out WorkDaysProperty, WeekDays.WorkDays, OnWorkDaysPropertyChanged)
				.Register(d => d.WorkTime, out WorkTimeProperty, new TimeSpanRange(TimeSpan.FromHours(9), TimeSpan.FromHours(18)), OnWorkTimePropertyChanged)
				.Register(d => d.TimeZone, out TimeZoneProperty, null, OnTimeZonePropertyChanged)
				.Register(d => d.SelectedResource, out SelectedResourceProperty, null, OnSelectedResourcePropertyChanged)
				.Register(d => d.SelectedResourceSource, out SelectedResourceSourceProperty, null, OnSelectedResourceSourcePropertyChanged)
				.Register(d => d.SelectedInterval, out SelectedIntervalProperty, DateTimeRange.Empty, OnSelectedIntervalPropertyChanged)
				.Register(d => d.AppointmentSearchInterval, out AppointmentSearchIntervalProperty, TimeSpan.FromDays(365))
				.Register(d => d.LimitInterval, out LimitIntervalProperty, XtraScheduler.Internal.NotificationTimeInterval.FullRange.ToDateTimeRange(), OnLimitIntervalPropertyChanged, CoerceLimitIntervalProperty)
				.RegisterReadOnly(d => d.VisibleIntervals, out VisibleIntervalsPropertyKey, out VisibleIntervalsProperty, null)
				.RegisterReadOnly(d => d.IsDataManipulationAllowed, out IsDataManipulationAllowedPropertyKey, out IsDataManipulationAllowedProperty, true, OnIsDataManipulationAllowedPropertyChanged)
				.Register(d => d.MessageBoxService, out MessageBoxServiceProperty, null)
				.Register(d => d.CommandBarStyle, out CommandBarStyleProperty, CommandBarStyle.None)
				.Register(d => d.ResourceBrushSchemas, out ResourceBrushSchemasProperty, null, OnResourceBrushSchemasPropertyChanged)
				.Register(d => d.LabelColors, out LabelColorsProperty, null, OnLabelColorsPropertyChanged)
				.Register(d => d.KeepResourceDistanceOnAppointmentDrag, out KeepResourceDistanceOnAppointmentDragProperty, false)
				.Register(d => d.AppointmentDragMode, out AppointmentDragModeProperty, AppointmentDragResizeMode.SnapToCell)
				.Register(d => d.AppointmentResizeMode, out AppointmentResizeModeProperty, AppointmentDragResizeMode.SnapToCell)
				.Register(d => d.DefaultReminderTime, out DefaultReminderTimeProperty, TimeSpan.FromMinutes(15))
				.Register(d => d.FlyoutContentTemplate, out FlyoutContentTemplateProperty, null)
				.RegisterReadOnly(d => d.SchedulerPrintAdapter, out SchedulerPrintAdapterPropertyKey, out SchedulerPrintAdapterProperty, null)
				.RegisterReadOnly(d => d.ActualGroupType, out ActualGroupTypePropertyKey, out ActualGroupTypeProperty, SchedulerGroupType.None)
				.RegisterReadOnly(d => d.VisibleResources, out VisibleResourcesPropertyKey, out VisibleResourcesProperty, null)
				.Register(d => d.SelectedAppointmentsSource, out SelectedAppointmentsSourceProperty, null, OnSelectedAppointmentsSourcePropertyChanged)
				.Register(d => d.RemindersCheckInterval, out RemindersCheckIntervalProperty, TimeSpan.FromSeconds(15), OnRemindersCheckIntervalPropertyChanged)
				.Register(d => d.OptionsDefaultContextMenu, out OptionsDefaultContextMenuProperty, null, OnOptionsDefaultContextMenuPropertyChanged, CoerceOptionsDefaultContextMenuProperty)
				.Register(d => d.OptionsDefaultContextMenuTemplate, out OptionsDefaultContextMenuTemplateProperty, null, OnOptionsDefaultContextMenuTemplatePropertyChanged);
			ShowBorderProperty = DependencyProperty.RegisterAttached("ShowBorder", typeof(bool), typeof(SchedulerControl), new PropertyMetadata(true));
		}
		ViewCollection views;
		SchedulerMouseInputHandler mouseHandler;
		SchedulerHitInfoBuilder hitInfoBuilder;
		ViewHitInfoBuilder viewHitInfoBuilder;
		ResourceItemManager resourceItemManager;
		AppointmentItemManager appointmentItemManager;
		LabelItemManager labelItemManager;
		StatusItemManager statusItemManager;
		AppointmentItemChangeHelper appointmentChangeHelper;
		AppointmentItemOperationHelper appointmentOperationHelper;
		AppointmentItemSelectionController appointmentSelectionController;
		DispatcherTimer currentTimeTimer;
		FrameworkElement schedulerRoot;
		ControllerBehavior controllerBehavior;
		Dictionary<object, AppointmentItem> newWindowAppointmentCache;
		EventHandler<CustomWorkTimeEventArgs> customWorkTime;
		bool isActualDragLeave;
		bool lockViewsCollectionChanged;
		bool lockActiveViewChanged;
		public static bool GetShowBorder(DependencyObject obj) {
			return (bool)obj.GetValue(ShowBorderProperty);
		}
		public static void SetShowBorder(DependencyObject obj, bool value) {
			obj.SetValue(ShowBorderProperty, value);
		}
		DateTime DateTimeNow { get { return DateTime.Now; } }
		public SchedulerControl() {
			SetScheduler(this, this);
			ActionQueue = new ActionQueue(this);
			InitVisibleResource();
			this.InitProperty(views, false, x => this.views = x);
			SchedulerComponentHelper.OnPropertyChanged(this, null, views);
			this.InitProperty(OptionsContextMenuProperty, OptionsContextMenu, false);
			this.InitProperty(OptionsWindowsProperty, OptionsWindows, false);
			this.InitProperty(CommandsProperty, Commands, false);
			views.CollectionChanged += OnViewsCollectionChanged;
			SetCurrentValue(FirstDayOfWeekProperty, CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek);
			InplaceEditorController = new InplaceEditorController(this);
			resourceItemManager = new ResourceItemManager(this);
			RemindersController = new RemindersController(this);
			appointmentItemManager = new AppointmentItemManager(this);
			labelItemManager = new LabelItemManager(this);
			statusItemManager = new StatusItemManager(this);
			hitInfoBuilder = new Input.SchedulerHitInfoBuilder();
			viewHitInfoBuilder = new ViewHitInfoBuilder();
			appointmentChangeHelper = new AppointmentItemChangeHelper(this);
			appointmentOperationHelper = new AppointmentItemOperationHelper(this);
			UpdateTimeZones();
			MessageBoxService = new DXMessageBoxService();
			mouseHandler = new Input.DefaultSchedulerMouseInputHandler(this);
			mouseHandler.Initialize();
			appointmentSelectionController = CreateAppointmentSelectionController();
			SchedulerPrintAdapter = new SchedulerPrintAdapter(this);
			CellSelectionController = CreateCellSelectionController();
			SetCurrentValue(TimeZoneProperty, TimeZoneEngine.Local);
			SetCurrentValue(StartProperty, DateTime.Today);
			TriggeredReminders.CollectionChanged += OnTriggeredRemindersCollectionChanged;
			this.Loaded += OnLoaded;
			this.Unloaded += OnUnloaded;
			AppointmentDragBehavior = new AppointmentDragBehavior(this);
			AppointmentResizeBehavior = new AppointmentResizeBehavior(this);
			WindowsBehavior = new WindowsBehavior(this);
			KeyboardBehavior = new KeyboardBehavior(this);
			InnerVisibleResources.CollectionChanged += OnInnerVisibleResourcesCollectionChanged;
			InternalAppointmentItems.CollectionChanged += OnAppointmentItemsCollectionChanged;
		}
		#region Layout
		protected override int VisualChildrenCount { get { return base.VisualChildrenCount + visualChildrenList.Count; } }
		#endregion
		#region Properties
		[Category("View")]
		[DevExpressXpfSchedulingLocalizedDescription("SchedulerControlActiveView")]
		public ViewBase ActiveView {
			get { return (ViewBase)GetValue(ActiveViewProperty); }
			internal set { SetValue(ActiveViewPropertyKey, value); }
		}
		[Category("View")]
		public int ActiveViewIndex { get { return (int)GetValue(ActiveViewIndexProperty); } set { SetValue(ActiveViewIndexProperty, value); } }
		[Category("Options")]
		[DevExpressXpfSchedulingLocalizedDescription("SchedulerControlOptionsContextMenu")]
		public OptionsContextMenu OptionsContextMenu { get { return (OptionsContextMenu)GetValue(OptionsContextMenuProperty); } set { SetValue(OptionsContextMenuProperty, value); } }
		[Category("Options")]
		[DevExpressXpfSchedulingLocalizedDescription("SchedulerControlOptionsWindows")]
		public OptionsWindows OptionsWindows { get { return (OptionsWindows)GetValue(OptionsWindowsProperty); } set { SetValue(OptionsWindowsProperty, value); } }
		[Browsable(false)]
		public SchedulerCommands Commands { get { return (SchedulerCommands)GetValue(CommandsProperty); } set { SetValue(CommandsProperty, value); } }
		[Category("Options")]
		[DevExpressXpfSchedulingLocalizedDescription("SchedulerControlAllowAppointmentCreate")]
		public bool AllowAppointmentCreate { get { return (bool)GetValue(AllowAppointmentCreateProperty); } set { SetValue(AllowAppointmentCreateProperty, value); } }
		[Category("Options")]
		[DevExpressXpfSchedulingLocalizedDescription("SchedulerControlAllowAppointmentEdit")]
		public bool AllowAppointmentEdit { get { return (bool)GetValue(AllowAppointmentEditProperty); } set { SetValue(AllowAppointmentEditProperty, value); } }
		[Category("Options")]
		[DevExpressXpfSchedulingLocalizedDescription("SchedulerControlAllowAppointmentDelete")]
		public bool AllowAppointmentDelete { get { return (bool)GetValue(AllowAppointmentDeleteProperty); } set { SetValue(AllowAppointmentDeleteProperty, value); } }
		[DevExpressXpfSchedulingLocalizedDescription("SchedulerControlAllowAppointmentDragBetweenResources")]
		public bool AllowAppointmentDragBetweenResources { get { return (bool)GetValue(AllowAppointmentDragBetweenResourcesProperty); } set { SetValue(AllowAppointmentDragBetweenResourcesProperty, value); } }
		[Category("Options")]
		[DevExpressXpfSchedulingLocalizedDescription("SchedulerControlAllowAppointmentConflicts")]
		public bool AllowAppointmentConflicts { get { return (bool)GetValue(AllowAppointmentConflictsProperty); } set { SetValue(AllowAppointmentConflictsProperty, value); } }
		[Category("Options")]
		public bool AllowAppointmentMultiSelect { get { return (bool)GetValue(AllowAppointmentMultiSelectProperty); } set { SetValue(AllowAppointmentMultiSelectProperty, value); } }
		[Category("Options")]
		public bool AllowCellMultiSelect { get { return (bool)GetValue(AllowCellMultiSelectProperty); } set { SetValue(AllowCellMultiSelectProperty, value); } }
		[Category("Options")]
		[DevExpressXpfSchedulingLocalizedDescription("SchedulerControlAllowInplaceEditor")]
		public bool AllowInplaceEditor { get { return (bool)GetValue(AllowInplaceEditorProperty); } set { SetValue(AllowInplaceEditorProperty, value); } }
		[Category("Options")]
		public bool AllowAppointmentResize { get { return (bool)GetValue(AllowAppointmentResizeProperty); } set { SetValue(AllowAppointmentResizeProperty, value); } }
		[Category("Options")]
		public bool AllowAppointmentDrag { get { return (bool)GetValue(AllowAppointmentDragProperty); } set { SetValue(AllowAppointmentDragProperty, value); } }
		[Category("Options")]
		public bool AllowAppointmentCopy { get { return (bool)GetValue(AllowAppointmentCopyProperty); } set { SetValue(AllowAppointmentCopyProperty, value); } }
		[Category("Options")]
		public bool AllowReminders { get { return (bool)GetValue(AllowRemindersProperty); } set { SetValue(AllowRemindersProperty, value); } }
		[Category("Data")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public IDataSourceBase DataSource { get { return (IDataSourceBase)GetValue(DataSourceProperty); } set { SetValue(DataSourceProperty, value); } }
		[Category("View")]
		public DateTime Start { get { return (DateTime)GetValue(StartProperty); } set { SetValue(StartProperty, value); } }
		[Category("View")]
		[DevExpressXpfSchedulingLocalizedDescription("SchedulerControlGroupType")]
		public SchedulerGroupType GroupType { get { return (SchedulerGroupType)GetValue(GroupTypeProperty); } set { SetValue(GroupTypeProperty, value); } }
		[Category("View")]
		public DayOfWeek FirstDayOfWeek { get { return (DayOfWeek)GetValue(FirstDayOfWeekProperty); } set { SetValue(FirstDayOfWeekProperty, value); } }
		[DevExpressXpfSchedulingLocalizedDescription("SchedulerControlWorkDays")]
		public WeekDays WorkDays { get { return (WeekDays)GetValue(WorkDaysProperty); } set { SetValue(WorkDaysProperty, value); } }
		[DevExpressXpfSchedulingLocalizedDescription("SchedulerControlWorkTime")]
		[TypeConverter(typeof(TimeSpanRangeConverter))]
		public TimeSpanRange WorkTime { get { return (TimeSpanRange)GetValue(WorkTimeProperty); } set { SetValue(WorkTimeProperty, value); } }
		[Category("View")]
		[TypeConverter(typeof(TimeZoneInfoTypeConverter))]
		public TimeZoneInfo TimeZone { get { return (TimeZoneInfo)GetValue(TimeZoneProperty); } set { SetValue(TimeZoneProperty, value); } }
		[Browsable(false)]
		public ResourceItem SelectedResource { get { return (ResourceItem)GetValue(SelectedResourceProperty); } set { SetValue(SelectedResourceProperty, value); } }
		[Browsable(false)]
		public object SelectedResourceSource { get { return GetValue(SelectedResourceSourceProperty); } set { SetValue(SelectedResourceSourceProperty, value); } }
		[Category("View")]
		[DevExpressXpfSchedulingLocalizedDescription("SchedulerControlSelectedInterval")]
		[TypeConverter(typeof(DateTimeRangeTypeConverter))]
		public DateTimeRange SelectedInterval { get { return (DateTimeRange)GetValue(SelectedIntervalProperty); } set { SetValue(SelectedIntervalProperty, value); } }
		public TimeSpan AppointmentSearchInterval { get { return (TimeSpan)GetValue(AppointmentSearchIntervalProperty); } set { SetValue(AppointmentSearchIntervalProperty, value); } }
		[Category("Scheduler")]
		[DevExpressXpfSchedulingLocalizedDescription("SchedulerControlLimitInterval")]
		[TypeConverter(typeof(DateTimeRangeTypeConverter))]
		public DateTimeRange LimitInterval { get { return (DateTimeRange)GetValue(LimitIntervalProperty); } set { SetValue(LimitIntervalProperty, value); } }
		[Browsable(false)]
		public ReadOnlyObservableCollection<DateTimeRange> VisibleIntervals { get { return (ReadOnlyObservableCollection<DateTimeRange>)GetValue(VisibleIntervalsProperty); } internal set { SetValue(VisibleIntervalsPropertyKey, value); } }
		[Browsable(false)]
		public bool IsDataManipulationAllowed { get { return (bool)GetValue(IsDataManipulationAllowedProperty); } internal set { SetValue(IsDataManipulationAllowedPropertyKey, value); } }
		public bool ShowBorder { get { return (bool)GetValue(ShowBorderProperty); } set { SetValue(ShowBorderProperty, value); } }
		[DevExpressXpfSchedulingLocalizedDescription("SchedulerControlMessageBoxService")]
		public IMessageBoxService MessageBoxService { get { return (IMessageBoxService)GetValue(MessageBoxServiceProperty); } set { SetValue(MessageBoxServiceProperty, value); } }
		[DevExpressXpfSchedulingLocalizedDescription("SchedulerControlCommandBarStyle")]
		public CommandBarStyle CommandBarStyle { get { return (CommandBarStyle)GetValue(CommandBarStyleProperty); } set { SetValue(CommandBarStyleProperty, value); } }
		[Browsable(false)]
		public ResourceBrushSchemaCollection ResourceBrushSchemas { get { return (ResourceBrushSchemaCollection)GetValue(ResourceBrushSchemasProperty); } set { SetValue(ResourceBrushSchemasProperty, value); } }
		[Browsable(false)]
		public LabelColorCollection LabelColors { get { return (LabelColorCollection)GetValue(LabelColorsProperty); } set { SetValue(LabelColorsProperty, value); } }
		[Category("Options")]
		public bool KeepResourceDistanceOnAppointmentDrag { get { return (bool)GetValue(KeepResourceDistanceOnAppointmentDragProperty); } set { SetValue(KeepResourceDistanceOnAppointmentDragProperty, value); } }
		[Category("Options")]
		[DevExpressXpfSchedulingLocalizedDescription("SchedulerControlAppointmentDragMode")]
		public AppointmentDragResizeMode AppointmentDragMode { get { return (AppointmentDragResizeMode)GetValue(AppointmentDragModeProperty); } set { SetValue(AppointmentDragModeProperty, value); } }
		[Category("Options")]
		[DevExpressXpfSchedulingLocalizedDescription("SchedulerControlAppointmentResizeMode")]
		public AppointmentDragResizeMode AppointmentResizeMode { get { return (AppointmentDragResizeMode)GetValue(AppointmentResizeModeProperty); } set { SetValue(AppointmentResizeModeProperty, value); } }
		public TimeSpan? DefaultReminderTime { get { return (TimeSpan?)GetValue(DefaultReminderTimeProperty); } set { SetValue(DefaultReminderTimeProperty, value); } }
		public DataTemplate FlyoutContentTemplate { get { return (DataTemplate)GetValue(FlyoutContentTemplateProperty); } set { SetValue(FlyoutContentTemplateProperty, value); } }
		public SchedulerPrintAdapter SchedulerPrintAdapter { get { return (SchedulerPrintAdapter)GetValue(SchedulerPrintAdapterProperty); } internal set { SetValue(SchedulerPrintAdapterPropertyKey, value); } }
		public SchedulerGroupType ActualGroupType { get { return (SchedulerGroupType)GetValue(ActualGroupTypeProperty); } internal set { SetValue(ActualGroupTypePropertyKey, value); } }
		[Browsable(false)]
		public ReadOnlyObservableCollection<ResourceItem> VisibleResources { get { return (ReadOnlyObservableCollection<ResourceItem>)GetValue(VisibleResourcesProperty); } private set { SetValue(VisibleResourcesPropertyKey, value); } }
		[Browsable(false)]
		public ViewCollection Views { get { return views; } }
		[Browsable(false)]
		public AppointmentItemCollection AppointmentItems { get { return appointmentItemManager.Items; } }
		[Category("Data")]
		[DevExpressXpfSchedulingLocalizedDescription("SchedulerControlResourceItems")]
		public ResourceItemCollection ResourceItems { get { return resourceItemManager.Items; } }
		[Category("Data")]
		[DevExpressXpfSchedulingLocalizedDescription("SchedulerControlLabelItems")]
		public AppointmentLabelItemCollection LabelItems { get { return labelItemManager.Items; } }
		[Category("Data")]
		[DevExpressXpfSchedulingLocalizedDescription("SchedulerControlStatusItems")]
		public AppointmentStatusItemCollection StatusItems { get { return statusItemManager.Items; } }
		[Browsable(false)]
		public ObservableCollection<AppointmentItem> SelectedAppointments { get { return appointmentSelectionController.SelectedAppointments; } }
		[Browsable(false)]
		public IList SelectedAppointmentsSource { get { return (IList)GetValue(SelectedAppointmentsSourceProperty); } set { SetValue(SelectedAppointmentsSourceProperty, value); } }
		[Browsable(false)]
		public ObservableCollection<TriggeredReminder> TriggeredReminders { get { return RemindersController.TriggeredReminders; } }
		public TimeSpan RemindersCheckInterval { get { return (TimeSpan)GetValue(RemindersCheckIntervalProperty); } set { SetValue(RemindersCheckIntervalProperty, value); } }
		[Browsable(false)]
		public ObservableCollection<IControllerAction> RibbonActions {
			get {
				if (controllerBehavior == null) {
					controllerBehavior = new ControllerBehavior();
					controllerBehavior.Attach(this);
				}
				return controllerBehavior.Actions;
			}
		}
		internal bool ResourceSharing {
			get {
				DataSource dataSource = DataSource as DataSource;
				return dataSource == null || dataSource.ResourceSharing;
			}
		}
		internal ResourceItemCollection InternalResourceItems { get { return resourceItemManager.Items; } }
		internal AppointmentItemManager AppointmentItemManager { get { return appointmentItemManager; } }
		internal AppointmentItemCollection InternalAppointmentItems { get { return appointmentItemManager.Items; } }
		internal AppointmentLabelItemCollection InternalAppointmentLabelItems { get { return labelItemManager.Items; } }
		internal AppointmentStatusItemCollection InternalAppointmentStatusItems { get { return statusItemManager.Items; } }
		internal AppointmentItemChangeHelper AppointmentChangeHelper { get { return appointmentChangeHelper; } }
		internal AppointmentItemOperationHelper AppointmentOperationHelper { get { return appointmentOperationHelper; } }
		internal AppointmentItemSelectionController AppointmentSelectionController { get { return appointmentSelectionController; } }
		internal TimeZoneEngine TimeZoneEngine { get; set; }
		internal CellSelectionController CellSelectionController { get; private set; }
		internal Dictionary<object, AppointmentItem> NewWindowAppointmentCache { get { return newWindowAppointmentCache ?? (newWindowAppointmentCache = new Dictionary<object, AppointmentItem>()); } }
		internal TimeIntervalCollection InnerVisibleIntervals { get; set; }
		internal ResourceItemCollection InnerVisibleResources { get; set; }
		internal ActionQueue ActionQueue { get; private set; }
		internal AppointmentResizeBehavior AppointmentResizeBehavior { get; set; }
		internal AppointmentDragBehavior AppointmentDragBehavior { get; set; }
		internal WindowsBehavior WindowsBehavior { get; set; }
		internal KeyboardBehavior KeyboardBehavior { get; set; }
		SchedulerLocker keepFocusLocker = new SchedulerLocker();
		internal SchedulerLocker KeepFocusLocker { get { return keepFocusLocker; } }
		internal InplaceEditorController InplaceEditorController { get; private set; }
		internal bool AreRemindersAvailable {
			get { return (!AppointmentItems.IsReadOnly && AllowReminders) || (AppointmentItems.IsReadOnly && ((DataSource)DataSource).AppointmentMappings.Reminder != null && AllowReminders); }
		}
		internal RemindersController RemindersController { get; set; }
		List<System.Windows.Media.Visual> visualChildrenList = new List<System.Windows.Media.Visual>();
		internal SchedulerMouseInputHandler MouseHandler { get { return mouseHandler; } }
		internal SchedulerHitInfoBuilder HitInfoBuilder { get { return hitInfoBuilder; } }
		Locker startChangedLocker = new Locker();
		internal Locker StartChangedLocker { get { return startChangedLocker; } }
		internal bool IsCustomWorkTime { get { return customWorkTime != null; } }
		FlyoutControl IAppointmentFlyoutProvider.Flyout { get { return GetTemplateChild("PART_FlyoutControl") as FlyoutControl; } }
		public DataTemplate OptionsDefaultContextMenuTemplate { get { return (DataTemplate)GetValue(OptionsDefaultContextMenuTemplateProperty); } set { SetValue(OptionsDefaultContextMenuTemplateProperty, value); } }
		internal OptionsContextMenu OptionsDefaultContextMenu { get { return (OptionsContextMenu)GetValue(OptionsDefaultContextMenuProperty); } set { SetValue(OptionsDefaultContextMenuProperty, value); } }
		[Category("Events")]
		public event AppointmentWindowShowingEventHandler AppointmentWindowShowing;
		[Category("Events")]
		public event GotoDateWindowShowingEventHandler GotoDateWindowShowing;
		[Category("Events")]
		public event EventHandler ActiveViewChanged;
		[Category("Events")]
		public event EventHandler FirstDayOfWeekChanged;
		[Category("Events")]
		public event EventHandler WorkDaysChanged;
		[Category("Events")]
		public event EventHandler WorkTimeChanged;
		internal bool HasLimitInterval { get { return IsValidActiveView && IsCustomLimitInterval(LimitInterval); } }
		internal DevExpress.Xpf.Scheduling.Internal.ILimitIntervalCalculator LimitIntervalCalculator { get; set; }
		bool IsValidActiveView { get { return ActiveView != null && AreValidVisibleIntervals(ActiveView.InnerActualVisibleIntervals); } }
		bool IsCustomLimitInterval(DateTimeRange limitInterval) { return !limitInterval.IsEmpty && limitInterval != (DateTimeRange)LimitIntervalProperty.DefaultMetadata.DefaultValue; }
		bool AreValidVisibleIntervals(TimeIntervalCollection visibleIntervals) { return visibleIntervals != null && visibleIntervals.Duration != TimeSpan.Zero; }
		#endregion
	}
}
