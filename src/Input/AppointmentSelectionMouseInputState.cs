/*
 * Mouse input state for a press on an appointment. It commits any open in-place editor, updates
 * the appointment and cell selection, and on mouse up may remove the appointment from the
 * selection or open the in-place editor. The constructor keeps the handler's hit infos as they are
 * at press time. Start records whether the left button was down, whether the appointment was
 * already selected, and which resize edge, if any, was under the mouse. OnMouseUp acts on the
 * first two of these.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Utils;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.Visual;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Input {
	#region SelectionMouseState
	public class AppointmentSelectionMouseInputState : SchedulerMouseInputState {
		readonly AppointmentItem pressedAppointment;
		readonly SchedulerHitInfoCollection pressedHitInfos;
		readonly ISchedulerHitInfo pressedHitInfo;
		internal bool StartLeftButtonPressed { get; set; }
		internal bool IsSelectedAppointmentOnStart { get; set; }
		internal ResizedSide? PressedResizedSide { get; set; }
		internal AppointmentItem PressedAppointment { get { return pressedAppointment; } }
		internal SchedulerHitInfoCollection PressedHitInfos { get { return pressedHitInfos; } }
		internal ISchedulerHitInfo PressedHitInfo { get { return pressedHitInfo; } }
		bool IsMultipleSelection { get { return MouseHandler.IsMultipleSelection; } }
		bool LeftButtonPressed { get { return MouseHandler.LeftButtonPressed; } }
		bool RightButtonPressed { get { return MouseHandler.RightButtonPressed; } }
		bool IsCtrlPressed { get { return MouseHandler.IsCtrlPressed; } }
		Internal.AppointmentItemSelectionController SelectionController { get { return Scheduler.AppointmentSelectionController; } }
		public AppointmentSelectionMouseInputState(SchedulerMouseInputHandler mouseInput, AppointmentItem pressedAppointment) : base(mouseInput) {
			Guard.ArgumentNotNull(pressedAppointment, "pressedAppointment");
			this.pressedAppointment = pressedAppointment;
			this.pressedHitInfos = MouseHandler.CurrentHitInfos;
			this.pressedHitInfo = MouseHandler.CurrentHitInfo;
		}
		public override void Start() {
			MouseHandler.Scheduler.InplaceEditorController.CommitIfOpened();
			SelectAppointment();
		}
		void SelectAppointment() {
			this.StartLeftButtonPressed = LeftButtonPressed;
			// This flag is read before the selection below changes, so it reflects the selection
			// as it was when the press happened.
			this.IsSelectedAppointmentOnStart = SelectionController.SelectedAppointments.Contains(pressedAppointment);
			PressedResizedSide = TryGetResizedSide();
			// A press on an already selected appointment leaves the selection as it is, so that
			// mouse up can act on it. With neither the left nor the right button down, nothing is
			// selected.
			if (IsSelectedAppointmentOnStart || (!LeftButtonPressed &&  !RightButtonPressed))
				return;
			DateTimeRange newSelection = CalculateNewSelection(pressedHitInfos);
			// In multiple-selection mode, the appointment and its cell range are added to the
			// existing selection; otherwise both are replaced. In both cases the range is first
			// coerced to the limit interval when the scheduler has one.
			if (IsMultipleSelection) {
				SelectionController.ContinueSelectionAppointment(pressedAppointment);
				if (newSelection != DateTimeRange.Empty) {
					if(Scheduler.HasLimitInterval)
						newSelection = Scheduler.ActiveView.CreateLimitIntervalCalculator().CoerceSelectedInterval(newSelection);
					Scheduler.CellSelectionController.ContinueSelection(newSelection, false);
				}
			} else {
				SelectionController.SelectSingleAppointment(pressedAppointment);
				if (newSelection != DateTimeRange.Empty) {
					if(Scheduler.HasLimitInterval)
						newSelection = Scheduler.ActiveView.CreateLimitIntervalCalculator().CoerceSelectedInterval(newSelection);
					// The replacing cell selection takes its resource from the view model of the
					// hit info saved at press time.
					Scheduler.CellSelectionController.SetSelection(newSelection, PressedHitInfo.ViewModel.Resource);
				}
			}
		}
		/// <summary>
		/// Hovering over the left or top edge maps to Start, and the right or bottom edge to End.
		/// Any other position, a missing hit, or an element that is not resizable gives null.
		/// </summary>
		protected virtual ResizedSide? TryGetResizedSide() {
			if (pressedHitInfo == null)
				return null;
			IResizableAppointment resizable = pressedHitInfo.Element as IResizableAppointment;
			if (resizable == null)
				return null;
			if (resizable.IsMouseOverLeftArea() || resizable.IsMouseOverTopArea())
				return ResizedSide.Start;
			if (resizable.IsMouseOverRightArea() || resizable.IsMouseOverBottomArea())
				return ResizedSide.End;
			return null;
		}
		/// <summary>
		/// Returns Empty when there are no hits or none covers appointment content or its extended
		/// area. Otherwise it uses the appointment's own interval, except on month or all-day
		/// cells, where that cell's whole interval is used. For example, a 10:00–11:00 appointment
		/// in a month cell selects the cell's interval instead of that hour.
		/// </summary>
		DateTimeRange CalculateNewSelection(SchedulerHitInfoCollection hitInfos) {
			if (hitInfos == null || hitInfos.Count == 0)
				return DateTimeRange.Empty;
			ISchedulerHitInfo hitInfo = hitInfos.FindHitInfo(SchedulerHitTestType.AppointmentContent | SchedulerHitTestType.AppointmentExtendedArea);
			if (hitInfo == null)
				return DateTimeRange.Empty;
			DateTimeRange result = pressedAppointment.Interval.ToDateTimeRange();
			MonthCellViewModel monthCellViewModel = hitInfo.ViewModel as MonthCellViewModel;
			AllDayCellViewModel allDayCellViewModel = hitInfo.ViewModel as AllDayCellViewModel;
			if (monthCellViewModel != null || allDayCellViewModel != null)
				result = hitInfo.ViewModel.Interval;
			return result;
		}
		/// <summary>
		/// Acts only when the press was made with the left button on an appointment that was
		/// already selected. With Ctrl held, the appointment is removed from the selection;
		/// otherwise the in-place editor opens unless it is already active.
		/// </summary>
		public override void OnMouseUp(MouseEventArgs e) {
			if (!StartLeftButtonPressed || !IsSelectedAppointmentOnStart)
				return;
			if (IsCtrlPressed)
				SelectionController.RemoveAppointmentSelection(pressedAppointment);
			else if (!Scheduler.AppointmentChangeHelper.IsActivatedInplaceEditor)
				Scheduler.ShowInplaceEditor();
		}
	}
	#endregion
}
