/*
 * Base view model for one scheduler cell, holding its time interval, resource, brush schema,
 * selection state and in-place editor view model. Derived cells add view-specific flags.
 */
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling.VisualData {
	public abstract class CellViewModel : NotifyPropertyChangedBase, ITimeCell, ISelectableInterval { 
		private bool isSelected;
		private TimeInterval interval;
		private AppointmentInplaceEditorViewModel editorViewModel;
		protected CellViewModel(TimeInterval interval, ResourceItem resource, ResourceBrushSchema brushSchema)
		{
			// The original TimeInterval is kept for ITimeCell and ISelectableInterval, while the
			// public Interval exposes a DateTimeRange made once here.
			this.interval = interval;
			Interval = interval.ToDateTimeRange();
			Resource = resource;
			BrushSchema = brushSchema;
		}
		public DateTimeRange Interval { get; private set; }
		public ResourceItem Resource { get; private set; }
		public ResourceBrushSchema BrushSchema { get; private set; }
		public bool IsSelected {
			get { return isSelected; }
			// The internal setter raises change notification, so the bound view updates when
			// selection changes.
			internal set { SetProperty(ref isSelected, value, () => IsSelected); }
		}
		public AppointmentInplaceEditorViewModel EditorViewModel {
			get { return editorViewModel; }
			internal set { SetProperty(ref editorViewModel, value, () => EditorViewModel); }
		}
		/// <summary>
		/// Off by default; MonthCellViewModel overrides it to true.
		/// </summary>
		internal virtual bool CanShowCellInplaceEditor { get { return false; } }
		bool ISelectableInterval.IsSelected { get { return isSelected; } }
		/// <summary>
		/// Converts the stored interval again on each call instead of returning the public
		/// Interval.
		/// </summary>
		DateTimeRange ISelectableInterval.Interval { get { return interval.ToDateTimeRange(); } }
		TimeInterval ITimeCell.Interval { get { return interval; } }
		Resource ITimeCell.Resource { get { return Resource; } }
	}
}
