/*
 * Turns WPF mouse, wheel, key and drag-drop events on a SchedulerControl into transitions of a
 * mouse input state machine. Each public On* entry point stores the event args and the position
 * relative to the scheduler, rebuilds the hit-test results, passes the event to the current State,
 * and then SwitchState picks the next state from the event type, the hit target, the pressed
 * buttons and keys, and whether the in-place editor is active. SwitchStateCore finishes the old
 * state, installs the new one, turns on the office scroller when the new state allows auto-scroll,
 * and starts it. Drag-over events are throttled by caching the last position, key states and
 * effects. Initialize must run before any event, because it creates the scroller and the first
 * state.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using DevExpress.Xpf.Scheduling.Visual;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Internal;
using DevExpress.XtraScheduler.Internal.Diagnostics;
using DevExpress.Xpf.Scheduling.Internal;
using IDataObject = System.Windows.IDataObject;
using DevExpress.Mvvm.Native;
namespace DevExpress.Xpf.Scheduling.Input {
	#region SchedulerMouseInputHandler
	public abstract class SchedulerMouseInputHandler {
		/// <summary>
		/// Marks "no drag in progress": OnDragEnter treats a cached drag position equal to this as
		/// a fresh enter, and OnDragLeave and OnDragDrop reset the cache to it. A drag that is
		/// actually at (0,0) is treated the same way.
		/// </summary>
		static readonly Point EmptyPoint = new Point(0, 0);
		/// <summary>
		/// Null until Initialize runs; after that it is replaced only through SwitchStateCore.
		/// </summary>
		SchedulerMouseInputState state;
		/// <summary>
		/// Created in Initialize; every mouse and drag entry point except OnMouseDown uses it, so
		/// those entry points depend on Initialize having run.
		/// </summary>
		SchedulerOfficeScroller officeScroller;
		protected SchedulerMouseInputHandler(SchedulerControl scheduler) {
			this.Scheduler = scheduler;
			this.CurrentMousePosition = new Point();
			this.Keyboard = new DefaultKeyboardService();
			this.Mouse = new DefaultMouseButtonStateService();
			this.CurrentDragDropPosition = EmptyPoint;
		}
		#region Properties
		public SchedulerControl Scheduler { get; private set; }
		public SchedulerMouseInputState State { 
			get { return state; } 
		}
		internal SchedulerOfficeScroller OfficeScroller { get { return officeScroller; } }
		/// <summary>
		/// First entry of the last hit-test result, or null when no hit test has run yet or nothing
		/// was hit.
		/// </summary>
		internal ISchedulerHitInfo CurrentHitInfo {
			get {
				if (CurrentHitInfos == null)
					return null;
				return CurrentHitInfos.FirstOrDefault();
			}
		}
		internal SchedulerHitInfoCollection CurrentHitInfos { get; set; }
		internal ISchedulerHitInfo CurrentLayoutHitInfo { get { return CurrentHitInfos.FindHitInfo(SchedulerHitTestType.Layout); } }
		internal MouseEventArgs CurrentMouseEventArgs { get; set; }
		internal Point CurrentMousePosition { get; set; }
		internal IKeyboardService Keyboard { get; set; }
		internal IMouseButtonStateService Mouse { get; set; }
		internal DragEventArgs CurrentDragEventArgs { get; set; }
		internal Point CurrentDragDropPosition { get; set; }
		internal DragDropKeyStates CurrentDragDropKeyStates { get; set; }
		internal DragDropEffects? CurrentDragDropEffects { get; set; }
		/// <summary>
		/// True when either Ctrl or Shift is held, on either side of the keyboard.
		/// </summary>
		internal bool IsMultipleSelection { 
			get { return this.IsCtrlPressed || this.IsShiftPressed; } 
		}
		internal virtual bool IsShiftPressed { get { return Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift); } }
		internal virtual bool IsCtrlPressed { get { return Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl); } }
		/// <summary>
		/// Reads the stored event args, not the Mouse service, so the value reflects the last mouse
		/// event passed to OnMouseDown, OnMouseMove or OnMouseUp.
		/// </summary>
		internal virtual bool LeftButtonPressed { get { return this.CurrentMouseEventArgs.LeftButton == MouseButtonState.Pressed; } }
		internal virtual bool RightButtonPressed { get { return this.CurrentMouseEventArgs.RightButton == MouseButtonState.Pressed; } }
		internal virtual bool IsEscapePressed { get { return Keyboard.IsKeyDown(Key.Escape); } }
		#endregion
		public virtual void Initialize() {
			officeScroller = new SchedulerOfficeScroller(this);
			SwitchToDefaultState();
		}
		/// <summary>
		/// The event args are ignored; the Keyboard service is queried instead. Escape only has an
		/// effect during a resize, which it cancels and then returns to the default state.
		/// </summary>
		public void OnKeyDown(KeyEventArgs e) {
			if (!this.IsEscapePressed)
				return;
			AppointmentResizeMouseInputState resizeState = this.State as AppointmentResizeMouseInputState;
			if (resizeState != null) {
				CancelResize(resizeState);
			}
		}
		/// <summary>
		/// The context menu is prepared from the hit type before dispatch. A ClickCount of 2 goes
		/// to HandleDoubleMouseDown instead of the state machine, so a double click never reaches
		/// State.OnMouseDown.
		/// </summary>
		public void OnMouseDown(MouseButtonEventArgs e) {
			this.CurrentMouseEventArgs = e;
			this.CurrentMousePosition = this.CurrentMouseEventArgs.GetPosition(Scheduler);
			CalculateCurrentHitInfos();
			if (this.CurrentHitInfo != null) {
				Scheduler.CalculateContextMenu(this.CurrentHitInfo.HitTestType);
			}
			if (e.ClickCount != 2)
				HandleMouseDown(e);
			else
				HandleDoubleMouseDown(e);
		}
		/// <summary>
		/// The scroller is started on every move, but hit testing and dispatch happen only while
		/// the left or right button is held. While the scroller is active, moves drive scrolling
		/// and the state does not see them.
		/// </summary>
		public void OnMouseMove(MouseEventArgs e) {
			this.CurrentMouseEventArgs = e;
			this.CurrentMousePosition = this.CurrentMouseEventArgs.GetPosition(Scheduler);
			officeScroller.Start();
			if (LeftButtonPressed || RightButtonPressed) {
				CalculateCurrentHitInfos();
				if (officeScroller.IsActivate)
					officeScroller.Continue();
				else
					HandleMouseMove(e);
			}
		}
		public void OnMouseUp(MouseEventArgs e) {
			// Auto-scroll is ended before the state sees the release.
			officeScroller.End();
			this.CurrentMouseEventArgs = e;
			this.CurrentMousePosition = this.CurrentMouseEventArgs.GetPosition(Scheduler);
			CalculateCurrentHitInfos();
			HandleMouseUp(e);
		}
		public void OnMouseWheel(MouseWheelEventArgs e) {
			HandleMouseWheel(e);
		}
		public void OnDragEnter(DragEventArgs e) {
			CurrentDragEventArgs = e;
			CurrentMousePosition = CurrentDragEventArgs.GetPosition(Scheduler);
			// A DragEnter that arrives while a position is still cached, with no leave or drop in
			// between, is handled as a drag-over so the state is not entered twice.
			if (CurrentDragDropPosition == EmptyPoint) {
				officeScroller.End();
				CacheCurrentDragPosition();
				CalculateCurrentHitInfos();
				HandleDragEnter(e);
				CacheCurrentDragEffects();
			}
			else {
				OnDragOverCore(e);
			}
		}
		public void OnDragOver(DragEventArgs e) {
			officeScroller.End();
			CurrentDragEventArgs = e;
			CurrentMousePosition = CurrentDragEventArgs.GetPosition(Scheduler);
			OnDragOverCore(e);
		}
		/// <summary>
		/// Throttles drag-over. Example: two DragOver events at (10,20) with the same key states;
		/// the first calls HandleDragOver and caches the resulting Effects, and the second skips
		/// the state and only reapplies those cached effects. A change of position or of key states
		/// (for example, pressing Ctrl) sends the event to the state again.
		/// </summary>
		void OnDragOverCore(DragEventArgs e) {
			officeScroller.Start();
			if (officeScroller.IsActivate) {
				CacheCurrentDragPosition();
				CalculateCurrentHitInfos();
				officeScroller.Continue();
			}
			else {
				// The position and the key states are compared with those cached at the last run.
				if (CurrentMousePosition != CurrentDragDropPosition || e.KeyStates != CurrentDragDropKeyStates) {
					officeScroller.End();
					CacheCurrentDragPosition();
					CalculateCurrentHitInfos();
					HandleDragOver(CurrentDragEventArgs);
					CacheCurrentDragEffects();
				}
				else {
					officeScroller.End();
					RestoreCurrentDragEffects();
				}
			}
		}
		/// <summary>
		/// Requires CurrentDragEventArgs to be set, because the key states come from it.
		/// </summary>
		internal void CacheCurrentDragPosition() {
			CurrentDragDropPosition = CurrentMousePosition;
			CurrentDragDropKeyStates = CurrentDragEventArgs.KeyStates;
		}
		/// <summary>
		/// Clears the cached position so the next DragEnter counts as fresh, and reapplies the last
		/// cached effects before the state handles the leave.
		/// </summary>
		public void OnDragLeave(DragEventArgs e) {
			officeScroller.End();
			CurrentDragDropPosition = EmptyPoint;
			CurrentDragEventArgs = e;
			RestoreCurrentDragEffects();
			HandleDragLeave(e);
		}
		internal void CacheCurrentDragEffects() {
			CurrentDragDropEffects = CurrentDragEventArgs.Effects;
		}
		/// <summary>
		/// Uses CurrentMousePosition, so callers must update the position first.
		/// </summary>
		internal void CalculateCurrentHitInfos() {
			CurrentHitInfos = Scheduler.HitInfoBuilder.Build(Scheduler, CurrentMousePosition);
		}
		/// <summary>
		/// Resetting the cached position makes the next drag start as a fresh DragEnter.
		/// </summary>
		public void OnDragDrop(DragEventArgs e) {
			officeScroller.End();
			CurrentDragDropPosition = EmptyPoint;
			CurrentDragEventArgs = e;
			HandleDragDrop(e);
		}
		public void OnQueryContinueDrag(QueryContinueDragEventArgs e) {
			HandleQueryContinueDrag(e);
		}
		public bool OnPopupMenu(MouseEventArgs e) {
			return HandlePopupMenu(e);
		}
		/// <summary>
		/// A fixed 3-by-3 size, independent of system settings.
		/// </summary>
		public Size GetDragSize() {
			return new Size(3, 3);
		}
		/// <summary>
		/// The origin is passed as the scroller anchor; it is used only if the default state
		/// enables auto-scroll.
		/// </summary>
		public void SwitchToDefaultState() {
			SchedulerMouseInputState newState = CreateDefaultState();
			SwitchStateCore(newState, new Point());
		}
		[Conditional("TRACE")]
		protected void TraceSource(int level, string format, params object[] args) {
			SchedulerTraceSource.Trace(level, format, args);
		}
		/// <summary>
		/// All Handle* methods for states follow the same order: the current state handles the
		/// event first, and only then does SwitchState choose a transition. Any state the old state
		/// updates (such as pressed appointment or side) is therefore visible to SwitchState.
		/// </summary>
		protected virtual void HandleDragLeave(DragEventArgs e) {
			this.State.OnDragLeave(e);
			SwitchState(SchedulerMouseEventType.DragLeave);
		}
		protected virtual void HandleDragOver(DragEventArgs e) {
			this.State.OnDragOver(e);
			SwitchState(SchedulerMouseEventType.DragOver);
		}
		protected virtual void HandleDragEnter(DragEventArgs e) {
			this.State.OnDragEnter(e);
			SwitchState(SchedulerMouseEventType.DragEnter);
		}
		protected virtual void HandleDragDrop(DragEventArgs e) {
			this.State.OnDragDrop(e);
			SwitchState(SchedulerMouseEventType.DragDrop);
		}
		protected virtual void HandleQueryContinueDrag(QueryContinueDragEventArgs e) {
			this.State.OnQueryContinueDrag(e);
			// A cancelled drag or Escape drops straight back to the default state without going
			// through SwitchState.
			if (e.Action == DragAction.Cancel || e.EscapePressed) {
				this.SwitchToDefaultState();
			}
		}
		protected virtual void HandleMouseMove(MouseEventArgs e) {
			this.State.OnMouseMove(e);
			SwitchState(SchedulerMouseEventType.MouseMove);
		}
		protected virtual void HandleMouseDown(MouseEventArgs e) {
			this.State.OnMouseDown(e);
			SwitchState(SchedulerMouseEventType.MouseDown);
		}
		/// <summary>
		/// Bypasses the state machine. A double click on an appointment opens its edit window, and
		/// one on a cell or the all-day area opens a new-appointment window. Each happens only when
		/// the hit interval is valid and the command can execute, and the event is marked handled
		/// only in those cases.
		/// </summary>
		protected virtual void HandleDoubleMouseDown(MouseButtonEventArgs e) {
			if (CurrentHitInfo == null)
				return;
			if (CurrentHitInfo.HitTestType == SchedulerHitTestType.Appointment && Scheduler.CheckValidSelectedInterval(this.CurrentHitInfo.ViewModel.Interval) && Scheduler.Commands.ShowAppointmentWindowCommand.CanExecute(null)) {
				e.Handled = true;
				Scheduler.Commands.ShowAppointmentWindowCommand.Execute(null);
			}
			if (CurrentHitInfo.HitTestType == SchedulerHitTestType.Cell || CurrentHitInfo.HitTestType == SchedulerHitTestType.AllDayArea) {
				if (Scheduler.CheckValidSelectedInterval(this.CurrentHitInfo.ViewModel.Interval) && Scheduler.Commands.ShowNewAppointmentWindowCommand.CanExecute(null)) {
					Scheduler.Commands.ShowNewAppointmentWindowCommand.Execute(null);
					e.Handled = true;
				}
			}
		}
		protected virtual void HandleMouseUp(MouseEventArgs e) {
			this.State.OnMouseUp(e);
			SwitchState(SchedulerMouseEventType.MouseUp);
		}
		protected virtual bool HandlePopupMenu(MouseEventArgs e) {
			// Always reports that the popup menu may be shown; derived handlers can override this.
			return true;
		}
		/// <summary>
		/// Ctrl plus the wheel zooms the active view instead of scrolling through the state.
		/// </summary>
		protected virtual void HandleMouseWheel(MouseWheelEventArgs e) {
			if (IsCtrlPressed)
				PerformWheelZoom(e);
			else
				this.State.OnMouseWheel(e);
		}
		protected virtual void PerformWheelZoom(MouseWheelEventArgs e) {
			// Example: a Delta of 120 zooms in, while a Delta of -120, or 0, zooms out. The event
			// is marked handled either way.
			if (e.Delta > 0)
				Scheduler.ActiveView.ZoomIn();
			else
				Scheduler.ActiveView.ZoomOut();
			e.Handled = true;
		}
		protected virtual SchedulerMouseInputState CreateDefaultState() {
			return new SchedulerDefaultMouseInputState(this);
		}
		/// <summary>
		/// Each SwitchTo* method anchors the scroller at the current mouse position. The drag and
		/// resize variants also take a new layout context from the active view.
		/// </summary>
		protected virtual void SwitchToAppointmentSelectionState(AppointmentItem appointment) {
			AppointmentSelectionMouseInputState newState = new AppointmentSelectionMouseInputState(this, appointment);
			SwitchStateCore(newState, this.CurrentMousePosition);
		}
		protected virtual void SwitchToAppointmentResizeMouseInputState(AppointmentItem appointment, ISchedulerHitInfo pressedHitInfo, ResizedSide resizedSide) {
			AppointmentResizeMouseInputState newState = new AppointmentResizeMouseInputState(this, appointment, pressedHitInfo, CreateDragResizeLayoutContext(), resizedSide);
			SwitchStateCore(newState, this.CurrentMousePosition);
		}
		protected virtual void SwitchToAppointmentDragMouseInputState(AppointmentItem appointment, ISchedulerHitInfo pressedHitInfo, DragDropEffects allowedEffects, DragDropKeyStates startKeyStates, bool showContextMenu) {
			AppointmentDragMouseInputState newState = new AppointmentDragMouseInputState(this, appointment, pressedHitInfo, CreateDragResizeLayoutContext(), allowedEffects, startKeyStates);
			newState.ShowDropContextMenu = showContextMenu;
			SwitchStateCore(newState, this.CurrentMousePosition);
		}
		protected virtual void SwitchToExternalAppointmentDragMouseInputState(IDataObject data, DragDropEffects allowedEffects, DragDropKeyStates startKeyStates) {
			ExternalAppointmentDragMouseInputState newState = new ExternalAppointmentDragMouseInputState(this, data, CreateDragResizeLayoutContext(), allowedEffects, startKeyStates);
			SwitchStateCore(newState, this.CurrentMousePosition);
		}
		protected virtual void SwitchToCellSelectionState() {
			CellSelectionMouseInputState newState = new CellSelectionMouseInputState(this);
			SwitchStateCore(newState, CurrentMousePosition);
		}
		/// <summary>
		/// The order matters: the scroller is deactivated and the old state finished before the new
		/// state is assigned. The scroller is reactivated only if the new state allows auto-scroll,
		/// and Start runs last, so the new state begins with the scroller already set up. A null
		/// newState leaves the current state unchanged.
		/// </summary>
		protected virtual void SwitchStateCore(SchedulerMouseInputState newState, Point mousePosition) {
			TraceSource((int)System.Diagnostics.TraceLevel.Verbose, "->InputHandler.SwitchState: from {0} to {1}", State.With(x => x.GetType().Name).Return(x => x, () => "null"), newState.GetType().Name);
			if (newState == null)
				return;
			officeScroller.Deactivate();
			if (state != null)
				state.Finish();
			state = newState;
			if (state.AutoScrollEnabled)
				officeScroller.Activate(Scheduler.ActiveView, mousePosition);
			this.state.Start();
		}
		/// <summary>
		/// Lets the resize state undo its changes before the default state replaces it.
		/// </summary>
		protected virtual void CancelResize(AppointmentDragResizeMouseInputStateBase state) {
			state.OnCancelState();
			SwitchToDefaultState();
		}
		/// <summary>
		/// Decides the next state after the current one has handled the event; event types not
		/// listed leave the state unchanged.
		/// </summary>
		protected void SwitchState(SchedulerMouseEventType eventType) {
			switch (eventType) {
				case SchedulerMouseEventType.MouseDown:
					// Cell selection wins over any appointment hit. For an appointment, the click
					// selects it unless the in-place editor is open on that same appointment, in
					// which case the current state is kept.
					if (CheckCellSelection(CurrentHitInfo)) {
						SwitchToCellSelectionState();
						return;
					}
					AppointmentItem appointment = ObtainAppointment();
					if (appointment != null && Scheduler.CheckValidSelectedInterval(DateTimeRangeHelper.ToDateTimeRange(appointment.Interval))) {
						if (!Scheduler.AppointmentChangeHelper.IsActivatedInplaceEditor) {
							SwitchToAppointmentSelectionState(appointment);
							return;
						}
						AppointmentItem editAppointment = Scheduler.InplaceEditorController.InplaceEditorViewModel.Appointment;
						if (!appointment.Equals(editAppointment)) {
							SwitchToAppointmentSelectionState(appointment);
							return;
						}
					}
					break;
				case SchedulerMouseEventType.MouseUp:
					// After a release the handler returns to the default state. The exception is
					// while the in-place editor is active: then the appointment or cell selection
					// state is kept, and a state that is already default is never recreated.
					if (State is SchedulerDefaultMouseInputState)
						return;
					if (Scheduler.AppointmentChangeHelper.IsActivatedInplaceEditor) {
						if (State is AppointmentSelectionMouseInputState)
							return;
						if (State is CellSelectionMouseInputState)
							return;
					}
					SwitchToDefaultState();
					break;
				case SchedulerMouseEventType.DragEnter:
					// Only external data that carries IEnumerable<AppointmentItem> with the left
					// button held starts an external drag, allowing only Move; a drag already in
					// progress ignores the enter.
					if (State is AppointmentDragMouseInputStateBase) return;
					IDataObject data = CurrentDragEventArgs.Data;
					DragDropKeyStates startKeyStates = CurrentDragEventArgs.KeyStates;
					if (data.GetDataPresent(typeof(IEnumerable<AppointmentItem>)) && startKeyStates.HasFlag(DragDropKeyStates.LeftMouseButton))
						SwitchToExternalAppointmentDragMouseInputState(data, DragDropEffects.Move, startKeyStates);
					break;
				case SchedulerMouseEventType.DragDrop:
					// After a drop, a drag state returns to default unless it shows a drop context
					// menu, in which case the state is left as is.
					AppointmentDragMouseInputStateBase inputState = State as AppointmentDragMouseInputStateBase;
					if (inputState != null && !inputState.ShowDropContextMenu)
						SwitchToDefaultState();
					break;
				case SchedulerMouseEventType.MouseMove:
					// While the in-place editor is active, a move from the default state over a
					// cell that allows its in-place editor starts appointment selection if an
					// appointment is hit, or cell selection otherwise. The selection states are
					// kept.
					if (Scheduler.AppointmentChangeHelper.IsActivatedInplaceEditor) {
						if (!(State is CellSelectionMouseInputState)) {
							if (State is AppointmentSelectionMouseInputState)
								return;
							if (State is SchedulerDefaultMouseInputState && CheckShowCellInplaceEditor()) {
								AppointmentItem newAppointment = ObtainAppointment();
								if (newAppointment != null) {
									SwitchToAppointmentSelectionState(newAppointment);
									return;
								}
								else if (CheckCellSelection(CurrentHitInfo)) {
									SwitchToCellSelectionState();
									return;
								}
							}
						}
					}
					else {
						// Without the editor, releasing both buttons resets to default. Drag and
						// resize states stay as they are. Only an appointment selection state can
						// turn into a drag or resize, using the appointment and hit info stored
						// when the button was pressed.
						if (!LeftButtonPressed && !RightButtonPressed) {
							SwitchToDefaultState();
							return;
						}
						AppointmentDragResizeMouseInputStateBase resizeState = State as AppointmentDragResizeMouseInputStateBase;
						if (resizeState != null) return;
						AppointmentSelectionMouseInputState selectionState = State as AppointmentSelectionMouseInputState;
						if (selectionState == null) return;
						ISchedulerHitInfo pressedHitInfo = selectionState.PressedHitInfo;
						AppointmentItem dragOrResizeAppointment = selectionState.PressedAppointment;
						AppointmentItemOperationHelper helper = Scheduler.AppointmentOperationHelper;
						IList<AppointmentItem> selectedAppointments = Scheduler.SelectedAppointments;
						// With both buttons held, only a resize can start, and only when the press
						// was on a resize edge.
						if (LeftButtonPressed && RightButtonPressed) {
							var resizedSide = selectionState.PressedResizedSide;
							if (resizedSide.HasValue) {
								if (helper.CanEditAppointment(dragOrResizeAppointment) && helper.CanResizeAppointment(dragOrResizeAppointment))
									SwitchToAppointmentResizeMouseInputState(selectionState.PressedAppointment, pressedHitInfo, resizedSide.Value);
								else SwitchToDefaultState();
							}
						}
						else if (LeftButtonPressed && !RightButtonPressed) {
							var resizedSide = selectionState.PressedResizedSide;
							if (resizedSide.HasValue) {
								if (helper.CanEditAppointment(dragOrResizeAppointment) && helper.CanResizeAppointment(dragOrResizeAppointment))
									SwitchToAppointmentResizeMouseInputState(dragOrResizeAppointment, pressedHitInfo, resizedSide.Value);
								else SwitchToDefaultState();
							}
							else if (helper.CanDragAppointments(selectedAppointments)) {
								bool copy = helper.CanCopyAppointments(selectedAppointments);
								bool edit = helper.CanEditAppointments(selectedAppointments);
								if (IsCtrlPressed) {
									if (copy) {
										DragDropEffects allowedEffects = DragDropEffects.Copy;
										if (edit)
											allowedEffects = allowedEffects | DragDropEffects.Move;
										SwitchToAppointmentDragMouseInputState(dragOrResizeAppointment, pressedHitInfo, allowedEffects, DragDropKeyStates.LeftMouseButton | DragDropKeyStates.ControlKey, false);
									}
								}
								else if (edit) {
									DragDropEffects allowedEffects = DragDropEffects.Move;
									if (copy)
										allowedEffects = allowedEffects | DragDropEffects.Copy;
									SwitchToAppointmentDragMouseInputState(dragOrResizeAppointment, pressedHitInfo, allowedEffects, DragDropKeyStates.LeftMouseButton, false);
								}
							}
						}
						else if (helper.CanDragAppointments(selectedAppointments)) {
							bool copy = helper.CanCopyAppointments(selectedAppointments);
							bool edit = helper.CanEditAppointments(selectedAppointments);
							if (IsCtrlPressed) {
								if (copy) {
									DragDropEffects allowedEffects = DragDropEffects.Copy;
									if (edit)
										allowedEffects = allowedEffects | DragDropEffects.Move;
									SwitchToAppointmentDragMouseInputState(dragOrResizeAppointment, pressedHitInfo, allowedEffects, DragDropKeyStates.LeftMouseButton | DragDropKeyStates.ControlKey, true);
								}
							}
							else if (edit) {
								DragDropEffects allowedEffects = DragDropEffects.Move;
								if (copy)
									allowedEffects = allowedEffects | DragDropEffects.Copy;
								SwitchToAppointmentDragMouseInputState(dragOrResizeAppointment, pressedHitInfo, allowedEffects, DragDropKeyStates.LeftMouseButton, true);
							}
						}
						else SwitchToDefaultState();
					}
					break;
			}
		}
		/// <summary>
		/// True only when the layout hit is a CellControl whose view model allows the cell in-place
		/// editor.
		/// </summary>
		bool CheckShowCellInplaceEditor() {
			ISchedulerHitInfo hitInfo = CurrentHitInfos.FindHitInfo(SchedulerHitTestType.Layout);
			CellControl cellControl = hitInfo.Element as CellControl;
			return cellControl != null && cellControl.ViewModel.CanShowCellInplaceEditor;
		}
		/// <summary>
		/// Requires one of the four cell-like hit types, and either the left button or a right
		/// click that should change the selection. The right-click check uses CurrentHitInfo rather
		/// than the parameter.
		/// </summary>
		bool CheckCellSelection(ISchedulerHitInfo hitInfo) {
			return hitInfo != null && CanStartCellSelection(hitInfo.HitTestType) && (LeftButtonPressed || (RightButtonPressed && ShouldChangeSelectionOnRightClick(CurrentHitInfo)));
		}
		AppointmentItem ObtainAppointment() {
			if (CurrentHitInfo == null)
				return null;
			AppointmentViewModel appointmentModel = CurrentHitInfo.ViewModel as AppointmentViewModel;
			return appointmentModel != null ? appointmentModel.Appointment : null;
		}
		/// <summary>
		/// True when the hit item is not selected or any appointments are selected. A right click
		/// inside an already selected cell range with no appointments selected therefore keeps that
		/// selection.
		/// </summary>
		bool ShouldChangeSelectionOnRightClick(ISchedulerHitInfo hitInfo) {
			if (!hitInfo.ViewModel.IsSelected || Scheduler.SelectedAppointments.Count > 0)
				return true;
			return false;
		}
		/// <summary>
		/// Uses None when no effects were cached yet, and always marks the event handled.
		/// </summary>
		void RestoreCurrentDragEffects() {
			CurrentDragEventArgs.Effects = CurrentDragDropEffects.HasValue ? CurrentDragDropEffects.Value : DragDropEffects.None;
			CurrentDragEventArgs.Handled = true;
		}
		bool CanStartCellSelection(SchedulerHitTestType hitTest) {
			switch (hitTest) {
				case SchedulerHitTestType.Cell:
				case SchedulerHitTestType.AllDayArea:
				case SchedulerHitTestType.DayHeader:
				case SchedulerHitTestType.ResourceHeader:
					return true;
				default:
					return false;
			}
		}
		ILayoutContext CreateDragResizeLayoutContext() {
			return Scheduler.ActiveView.CreateDragResizeLayoutContext();
		}
	}
	#endregion
	/// <summary>
	/// Concrete handler with no changes to the base behaviour.
	/// </summary>
	public class DefaultSchedulerMouseInputHandler : SchedulerMouseInputHandler {
		public DefaultSchedulerMouseInputHandler(SchedulerControl scheduler) : base(scheduler) { }
	}
}
