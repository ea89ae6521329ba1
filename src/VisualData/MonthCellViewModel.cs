/*
 * Month-view cell that works out its date and calendar flags once at construction. Its more-button
 * visibility and up/down commands are settable and raise change notification.
 */
using System;
using DevExpress.XtraScheduler;
using System.Windows.Input;

namespace DevExpress.Xpf.Scheduling.VisualData {
	public class MonthCellViewModel : CellViewModel { 
		private bool showUpMoreButton;
		private bool showDownMoreButton;
		private ICommand goUpCommand;
		private ICommand goDownCommand;
		public MonthCellViewModel(TimeInterval interval, ResourceItem resource, ResourceBrushSchema brushSchema)
			: base(interval, resource, brushSchema) {
			// Taken from the DateTimeRange start, so Date holds the cell's start date and time.
			Date = Interval.Start;
			IsFirstDayOfMonth = Date.Day == 1;
			// Both day and month must be 1, so a cell on 1 January is both first day of month and
			// first day of year.
			IsFirstDayOfYear = Date.Day == 1 && Date.Month == 1;
			// Read from DateTime.Now once, so a cell kept past midnight keeps its old IsToday
			// value.
			IsToday = interval.Contains(DateTime.Now);
		}
		public DateTime Date { get; private set; }
		public bool IsFirstDayOfMonth { get; private set; }
		public bool IsFirstDayOfYear { get; private set; }
		public bool IsToday { get; private set; }
		/// <summary>
		/// Returns true, so month cells accept the cell in-place editor, unlike the base default.
		/// </summary>
		internal override bool CanShowCellInplaceEditor { get { return true; } } 
		public bool ShowUpMoreButton {
			get { return showUpMoreButton; }
			set { SetProperty(ref showUpMoreButton, value, () => ShowUpMoreButton); }
		}
		public bool ShowDownMoreButton {
			get { return showDownMoreButton; }
			set { SetProperty(ref showDownMoreButton, value, () => ShowDownMoreButton); }
		}
		public ICommand GoUpCommand {
			get { return goUpCommand; }
			set { SetProperty(ref goUpCommand, value, () => GoUpCommand); }
		}
		public ICommand GoDownCommand {
			get { return goDownCommand; }
			set { SetProperty(ref goDownCommand, value, () => GoDownCommand); }
		}
	}
}
