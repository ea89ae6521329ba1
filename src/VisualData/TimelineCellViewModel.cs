/*
 * Timeline-view cell with a work-time flag set at construction, plus more-button visibility and
 * up/down commands. Those bindable properties raise change notification on every set, the same way
 * the month cell's matching members do.
 */
using System.Windows.Input;

namespace DevExpress.Xpf.Scheduling.VisualData {
	public class TimelineCellViewModel : CellViewModel {
		private bool showUpMoreButton;
		private bool showDownMoreButton;
		private ICommand goUpCommand;
		private ICommand goDownCommand;
		/// <summary>
		/// The interval type is fully qualified because this file does not import
		/// DevExpress.XtraScheduler.
		/// </summary>
		public TimelineCellViewModel(DevExpress.XtraScheduler.TimeInterval interval, ResourceItem resource, ResourceBrushSchema schema, bool isWorkTime)
			: base(interval, resource, schema) {
			IsWorkTime = isWorkTime;
		}
		public bool IsWorkTime { get; private set; }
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
			set { SetProperty(ref goUpCommand, value, ()=>GoUpCommand); }
		}
		public ICommand GoDownCommand {
			get { return goDownCommand; }
			set { SetProperty(ref goDownCommand, value, ()=>GoDownCommand); }
		}
	}
}
