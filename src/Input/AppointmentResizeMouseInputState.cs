/*
 * Mouse input state that resizes one appointment from its start or end side through the
 * scheduler's AppointmentResizeBehavior. StartCore initializes the behavior with the appointment,
 * the side and the view's resize calculator. Once CanStartDragByPosition holds, a move captures
 * the mouse and calls StartResize, and later moves call ContinueResize. Mouse up commits the
 * resize and cancel rolls it back; both set the mode to Cancel and release the mouse capture.
 */
using System.Windows;
using System.Windows.Input;
using DevExpress.Utils;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Input {
	#region AppointmentResizeMouseInputState
	public class AppointmentResizeMouseInputState : AppointmentDragResizeMouseInputStateBase {
		readonly AppointmentItem pressedAppointment;
		readonly ResizedSide resizedSide;
		#region Properties
		AppointmentResizeBehavior ResizeBehavior { get { return MouseHandler.Scheduler.AppointmentResizeBehavior; } }
		#endregion
		public AppointmentResizeMouseInputState(SchedulerMouseInputHandler mouseInput, AppointmentItem pressedAppointment, ISchedulerHitInfo pressedHitInfo, ILayoutContext layoutContext, ResizedSide resizedSide)
			: base(mouseInput, pressedHitInfo, layoutContext) {
			Guard.ArgumentNotNull(pressedAppointment, "pressedAppointment");
			this.pressedAppointment = pressedAppointment;
			this.resizedSide = resizedSide;
		}
		/// <summary>
		/// Sets the mode to Initialize only after the behavior has been given the appointment, side
		/// and calculator.
		/// </summary>
		protected override void StartCore() {
			ResizeBehavior.Initialize(pressedAppointment, resizedSide, Scheduler.ActiveView.CreateResizeCalculator());
			DragStateMode = AppointmentDragStateMode.Initialize;
		}
		/// <summary>
		/// In the started mode, moves are ignored until CanStartDragByPosition holds. The mouse is
		/// then captured before StartResize is called. If the start is refused, the state cancels
		/// itself and the handler returns to its default state. Once the resize has begun, each
		/// move in continue mode updates it.
		/// </summary>
		public override void OnMouseMove(MouseEventArgs e) {
			if (IsStarted) {
				if (CanStartDragByPosition) {
					CaptureMouse();
					if (BeginResize())
						DragStateMode = AppointmentDragStateMode.Do;
					else {
						OnCancelState();
						MouseHandler.SwitchToDefaultState();
					}
				}
				return;
			}
			if (IsContinue)
				ContinueResize();
		}
		/// <summary>
		/// Commits on any mouse up, using the current hit info, after the mode has already been set
		/// to Cancel.
		/// </summary>
		public override void OnMouseUp(MouseEventArgs e) {
			DragStateMode = AppointmentDragStateMode.Cancel;
			ResizeBehavior.CommitResize(CurrentHitInfo);
			ReleaseMouseCapture();
		}
		public override void OnCancelState() {
			DragStateMode = AppointmentDragStateMode.Cancel;
			ResizeBehavior.CancelResize();
			ReleaseMouseCapture();
		}
		protected virtual bool BeginResize() {
			return ResizeBehavior.StartResize(LayoutHitInfo, LayoutContext);
		}
		protected virtual void ContinueResize() {
			ResizeBehavior.ContinueResize(LayoutHitInfo, LayoutContext);
		}
		protected virtual void CaptureMouse() {
			Scheduler.SchedulerRootCaptureMouse();
		}
		protected virtual void ReleaseMouseCapture() {
			Scheduler.SchedulerRootReleaseMouseCapture();
		}
	}
	#endregion
}
