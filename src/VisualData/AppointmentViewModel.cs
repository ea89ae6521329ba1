/*
 * Display state for one AppointmentItem: its label, status, resources, brushes, icon flags and
 * selection. Each internal setter raises PropertyChanged through SetProperty. The short
 * constructor fills only the appointment-derived state, while the full one also takes the
 * resource, resources, label, status and selection. Layout values are plain properties, and the
 * nested AppointmentIntermediateLayoutViewInfo lets layout code read the interval and write the
 * border flags directly without notifications.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Mvvm;
using DevExpress.XtraScheduler.Internal;
namespace DevExpress.Xpf.Scheduling.VisualData {
	#region AppointmentViewModel
	public class AppointmentViewModel : NotifyPropertyChangedBase, ISelectableInterval {
		AppointmentItem appointment;
		AppointmentLabelItem label;
		AppointmentStatusItem status;
		IList<ResourceItem> resources;
		Brush background;
		bool hasStartBorder;
		bool hasEndBorder;
		bool showReminderImage;
		bool showRecurrenceImage;
		bool showChangedRecurrenceImage;
		double statusSize;
		Brush statusBrush;
		double statusOffset;
		TimeInterval interval;
		ResourceItem resource;
		bool isSelected;
		DragDropEffects dragDropEffects;
		AppointmentInplaceEditorViewModel editorViewModel;
		/// <summary>
		/// Leaves label, status, background, status brush and resource null and IsSelected false;
		/// Resources starts as a new empty list.
		/// </summary>
		public AppointmentViewModel(AppointmentItem appointment) {
			this.appointment = appointment;
			this.interval = new TimeInterval();
			this.statusSize = double.NaN;
			this.statusOffset = 0;
			this.resources = new List<ResourceItem>();
			this.showRecurrenceImage = appointment.Type == AppointmentType.Occurrence;
			this.showChangedRecurrenceImage = appointment.IsException;
			// The reminder icon is shown only when the appointment has at least one reminder and
			// Reminder.TimeBeforeStart is not TimeSpan.MinValue. The && checks Count before
			// Reminder is read. Otherwise the flag stays false.
			if(appointment.PossibleHasReminder) {
				this.showReminderImage = appointment.Reminders.Count > 0 && appointment.Reminder.TimeBeforeStart != TimeSpan.MinValue;
			}
			this.Row = 0;
			this.Column = 0;
			this.RowSpan = 1;
			this.ColumnSpan = 1;
			this.ColumnsCount = 1;
			this.IntermediateViewInfo = new AppointmentIntermediateLayoutViewInfo(this);
		}
		/// <summary>
		/// label and status are read at once for the background and status brush, so both must be
		/// non-null. resources is kept as the same collection reference that was passed in.
		/// </summary>
		public AppointmentViewModel(AppointmentItem appointment, ResourceItem resource, ObservableCollection<ResourceItem> resources, AppointmentLabelItem label, AppointmentStatusItem status, bool isSelected) {
			this.interval = new TimeInterval();
			this.appointment = appointment;
			this.resource = resource;
			this.resources = resources;
			this.label = label;
			this.background = BrushesCache.GetBrush(label.Color);
			this.status = status;
			this.statusBrush = status.Brush;
			this.statusSize = double.NaN;
			this.statusOffset = 0;
			this.showRecurrenceImage = appointment.Type == AppointmentType.Occurrence;
			this.showChangedRecurrenceImage = appointment.IsException;
			if(appointment.PossibleHasReminder) {
				this.showReminderImage = appointment.Reminders.Count > 0 && appointment.Reminder.TimeBeforeStart != TimeSpan.MinValue;
			}
			this.isSelected = isSelected;
			this.Row = 0;
			this.Column = 0;
			this.RowSpan = 1;
			this.ColumnSpan = 1;
			this.ColumnsCount = 1;
			this.IntermediateViewInfo = new AppointmentIntermediateLayoutViewInfo(this);
		}
		public AppointmentItem Appointment { get { return appointment; } }
		public CustomFieldCollection CustomFields { get { return appointment.CustomFields; } }
		public ResourceItem Resource { get { return resource; } internal set { SetProperty(ref resource, value, () => Resource); } }
		public IList<ResourceItem> Resources { get { return resources; } internal set { SetProperty(ref resources, value, () => Resources); } }
		public AppointmentLabelItem Label { get { return label; } internal set { SetProperty(ref label, value, () => Label); } }
		public AppointmentStatusItem Status { get { return status; } internal set { SetProperty(ref status, value, () => Status); } }
		public Brush Background { get { return background; } internal set { SetProperty(ref background, value, () => Background); } }
		public bool HasStartBorder { get { return hasStartBorder; } internal set { SetProperty(ref hasStartBorder, value, () => HasStartBorder); } }
		public bool HasEndBorder { get { return hasEndBorder; } internal set { SetProperty(ref hasEndBorder, value, () => HasEndBorder); } }
		internal AppointmentInplaceEditorViewModel EditorViewModel { get { return editorViewModel; } set { SetProperty(ref editorViewModel, value, () => EditorViewModel); } }
		public bool ShowReminderImage { get { return showReminderImage; } internal set { SetProperty(ref showReminderImage, value, () => ShowReminderImage); } }
		public bool ShowRecurrenceImage { get { return showRecurrenceImage; } internal set { SetProperty(ref showRecurrenceImage, value, () => ShowRecurrenceImage); } }
		public bool ShowChangedRecurrenceImage { get { return showChangedRecurrenceImage; } internal set { SetProperty(ref showChangedRecurrenceImage, value, () => ShowChangedRecurrenceImage); } }
		#region SchedulerSchemaSupport
		public double StatusSize { get { return statusSize; } internal set { SetProperty(ref statusSize, value, () => StatusSize); } }
		public Brush StatusBrush { get { return statusBrush; } internal set { SetProperty(ref statusBrush, value, () => StatusBrush); } }
		public double StatusOffset { get { return statusOffset; } internal set { SetProperty(ref statusOffset, value, () => StatusOffset); } }		
		public bool IsSelected { get { return isSelected; } internal set { SetProperty(ref isSelected, value, () => IsSelected); } }
		internal DragDropEffects DragDropEffects { get { return dragDropEffects; } set { SetProperty(ref dragDropEffects, value, () => DragDropEffects); } }		
		#endregion
		#region Column/Row
		/// <summary>
		/// Auto-properties without notification. Both constructors start them at row 0, column 0,
		/// spans of 1 and one column.
		/// </summary>
		internal double Row { get; set; }
		internal double Column { get; set; }
		internal double RowSpan { get; set; }
		internal double ColumnSpan { get; set; }
		internal double ColumnsCount { get; set; }
		internal AppointmentIntermediateLayoutViewInfo IntermediateViewInfo { get; private set; }
		#endregion
		/// <summary>
		/// There is no setter; the TimeInterval built in the constructor is the only instance, and
		/// IntermediateViewInfo exposes the same one.
		/// </summary>
		internal TimeInterval Interval {
			get { return interval; }
		}
		#region ISelectableInterval implementation
		/// <summary>
		/// A new DateTimeRange is built from the interval on every read.
		/// </summary>
		DateTimeRange ISelectableInterval.Interval {
			get { return DateTimeRangeHelper.ToDateTimeRange(this.interval); }
		}
		#endregion
		#region AppointmentIntermediateLayoutViewInfo
		/// <summary>
		/// Works on the view model's private fields, so border flags written here raise no
		/// PropertyChanged, unlike the public HasStartBorder and HasEndBorder setters.
		/// </summary>
		internal class AppointmentIntermediateLayoutViewInfo {
			AppointmentViewModel viewModel;
			public AppointmentIntermediateLayoutViewInfo(AppointmentViewModel viewModel) {
				this.viewModel = viewModel;
			}
			public TimeInterval Interval { get { return viewModel.interval; } }
			public bool HasStartBorder { get { return viewModel.hasStartBorder; } set { viewModel.hasStartBorder = value; } }
			public bool HasEndBorder { get { return viewModel.hasEndBorder; } set { viewModel.hasEndBorder = value; } }
			public AppointmentCellIndexes CellIndexes { get; set; }
			/// <summary>
			/// Both indexes are read from CellIndexes on each access, so they follow whatever value
			/// CellIndexes was last given.
			/// </summary>
			public int FirstCellIndex { get { return CellIndexes.FirstCellIndex; } }
			public int LastCellIndex { get { return CellIndexes.LastCellIndex; } }
			public int FirstIndexPosition { get; set; }
			public int LastIndexPosition { get; set; }
			public int MaxIndexInGroup { get; set; }
			public double StartRelativeOffset { get; set; }
			public double EndRelativeOffset { get; set; }
		}
		#endregion
	}
	#endregion
	#region CellContainerViewModelTestHelper
	/// <summary>
	/// A process-wide static flag that stays false until some code assigns it.
	/// </summary>
	static class CellContainerViewModelTestHelper {
		internal static bool DefaultISupportDataVirtualizationIsVisible;
	}
	#endregion
}
