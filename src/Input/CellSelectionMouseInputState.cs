/*
 * Handles a mouse gesture that selects scheduler cells. On start it keeps the current selection,
 * commits any open inplace editor and resolves the cell under the pointer to a selectable
 * interval. Each mouse move then extends the selection to the cell under the pointer. When a valid
 * cell is hit, appointment selection is cleared. With Shift held, the start extends the existing
 * selection instead of anchoring a new one.
 */
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Internal;

namespace DevExpress.Xpf.Scheduling.Input {
	public class CellSelectionMouseInputState : SchedulerMouseInputState {
		public CellSelectionMouseInputState(SchedulerMouseInputHandler input) : base(input) { }
		CellSelectionController SelectionController { get { return GetSelectionController(); } }
		AppointmentItemSelectionController AppointmentController { get { return GetAppointmentSelectionController(); } }
		internal DateTimeRange FirstInterval { get; set; }
		public override void Start() {
			base.Start();
			// FirstInterval is captured before the hit test, so if the press misses every valid
			// cell it still holds the scheduler's previous selection.
			FirstInterval = MouseHandler.Scheduler.SelectedInterval; 
			MouseHandler.Scheduler.InplaceEditorController.CommitIfOpened();
			ISchedulerHitInfo hitInfo = FindSelectionHitInfo();
			DateTimeRange selectedInterval = TryGetSelectedRange(hitInfo);
			if (selectedInterval.IsEmpty)
				return;
			AppointmentController.ClearSelection();
			if (MouseHandler.IsShiftPressed)
				ContinueSelection(selectedInterval);
			else {
				// Without Shift, the hit cell becomes the new anchor and is selected for the
				// resource of that cell.
				FirstInterval = selectedInterval;
				SelectionController.SetSelection(FirstInterval, hitInfo.ViewModel.Resource);
			}
		}
		public override void OnMouseMove(MouseEventArgs e) {
			base.OnMouseMove(e);
			ISchedulerHitInfo hitInfo = FindSelectionHitInfo();
			DateTimeRange selectedInterval = TryGetSelectedRange(hitInfo);
			if (!selectedInterval.IsEmpty)
				ContinueSelection(selectedInterval);
		}
		protected virtual CellSelectionController GetSelectionController() { return MouseHandler.Scheduler.CellSelectionController; }
		protected virtual AppointmentItemSelectionController GetAppointmentSelectionController() { return MouseHandler.Scheduler.AppointmentSelectionController; }
		/// <summary>
		/// Returns Empty when no selectable cell is under the pointer or when the cell's interval
		/// fails the scheduler's validity check; callers treat Empty as "ignore this event".
		/// </summary>
		DateTimeRange TryGetSelectedRange(ISchedulerHitInfo selectionHitInfo) {
			if (selectionHitInfo == null) return DateTimeRange.Empty;
			DateTimeRange result = selectionHitInfo.ViewModel.Interval;
			return Scheduler.CheckValidSelectedInterval(result)? result : DateTimeRange.Empty;
		}
		void ContinueSelection(DateTimeRange range) {
			SelectionController.ContinueSelection(range, true);
		}
		ISchedulerHitInfo FindSelectionHitInfo() {
			return CurrentHitInfos.FindHitInfo(SchedulerHitTestType.SelectableInterval);
		}
	}
}
