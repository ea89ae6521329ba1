/*
 * Mouse input state that turns a press on an appointment into an internal drag-and-drop of the
 * selected appointments. The constructor requires a non-null pressed appointment.
 * InitializeBehavior passes that appointment, the resource or cell hit under the mouse, and the
 * view's drag calculator to the drag behavior. Once the state has started and
 * CanStartDragByPosition holds, OnMouseMove starts the drag with a new data object and returns the
 * handler to its default state.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using DevExpress.Utils;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Input {
	public class AppointmentDragMouseInputState : AppointmentDragMouseInputStateBase {
		readonly AppointmentItem pressedAppointment;
		internal AppointmentItem PressedAppointment { get { return pressedAppointment; } }
		public AppointmentDragMouseInputState(SchedulerMouseInputHandler mouseHandler, AppointmentItem pressedAppointment, ISchedulerHitInfo pressedHitInfo, ILayoutContext layoutContext, DragDropEffects allowedEffects, DragDropKeyStates startKeyStates) 
			: base(mouseHandler, pressedHitInfo, layoutContext, allowedEffects, startKeyStates) {
			Guard.ArgumentNotNull(pressedAppointment, "pressedAppointment");
			this.pressedAppointment = pressedAppointment;
		}
		/// <summary>
		/// The hit info matching a resource, cell content or empty cell content is the drop target
		/// handed to the drag behavior, and the behavior's result becomes this method's result.
		/// </summary>
		internal override bool InitializeBehavior() {
			ISchedulerHitInfo controlHitInfo = CurrentHitInfos.FindHitInfo(SchedulerHitTestType.Resource | SchedulerHitTestType.CellContent | SchedulerHitTestType.EmptyCellContent);
			return DragBehavior.InternalInitialize(PressedAppointment, controlHitInfo, AllowedEffects, ActualEffects, ShowDropContextMenu, Scheduler.ActiveView.CreateDragCalculator());
		}
		/// <summary>
		/// The drag is started at most once from here, because the handler is switched to its
		/// default state right after StartInternalDrag returns.
		/// </summary>
		public override void OnMouseMove(MouseEventArgs e) {
			if (!IsStarted || !CanStartDragByPosition)
				return;
			DragStateMode = AppointmentDragStateMode.Do;
			StartInternalDrag(CreateDataObject());
			MouseHandler.SwitchToDefaultState();
		}
		protected virtual void StartInternalDrag(IDataObject data) {
			DragBehavior.StartInternalDrag(data);
		}
		protected override IDataObject CreateDataObject() {
			// The payload is keyed by IEnumerable<AppointmentItem> and holds the scheduler's whole
			// selection, not only the pressed appointment.
			return new DataObject(typeof(IEnumerable<AppointmentItem>), Scheduler.SelectedAppointments);
		}
		/// <summary>
		/// Holding Ctrl asks for Copy, otherwise Move is asked for. If the requested effect is not
		/// allowed, the result is None rather than the other effect. For example, Ctrl with only
		/// Move allowed gives None.
		/// </summary>
		protected override DragDropEffects CreateActualEffects() {
			if (CurrentKeyStates.HasFlag(DragDropKeyStates.ControlKey)) {
				if (AllowedEffects.HasFlag(DragDropEffects.Copy))
					return DragDropEffects.Copy;
				return DragDropEffects.None;
			}
			if (AllowedEffects.HasFlag(DragDropEffects.Move))
				return DragDropEffects.Move;
			return DragDropEffects.None;
		}
	}
}
