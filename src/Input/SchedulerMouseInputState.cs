/*
 * Routes scheduler mouse and drag-and-drop events to one state object at a time, where every
 * handler does nothing unless a subclass overrides it. The drag-resize base keeps the hit info
 * where the press happened and a layout context, and tracks progress in DragStateMode; work begins
 * only when Start calls StartCore. The drag base works out drag effects from the key states and
 * passes drag events to the scheduler's AppointmentDragBehavior. It returns the handler to its
 * default state after a committed drop or a cancelled drag. The external state takes its
 * appointments from a data object supplied from outside the control.
 */
using System.Collections.Generic;
using DevExpress.Utils;

namespace DevExpress.Xpf.Scheduling.Input {
	#region SchedulerMouseInputState
	public abstract class SchedulerMouseInputState {
		/// <summary>
		/// Only Finish sets this, and no member here clears it, so a finished state stays finished.
		/// </summary>
		bool isFinished;
		readonly SchedulerMouseInputHandler mouseHandler;
		protected SchedulerMouseInputState(SchedulerMouseInputHandler mouseHandler) {
			this.mouseHandler = mouseHandler;
		}
		public SchedulerMouseInputHandler MouseHandler { get { return mouseHandler; } }
		public bool IsFinished { get { return isFinished; } }
		public virtual bool CanShowToolTip { get { return false; } }
		/// <summary>
		/// These forward to the handler on every read, so they give the handler's current values
		/// rather than a copy taken when the state was built.
		/// </summary>
		protected SchedulerControl Scheduler { get { return MouseHandler.Scheduler; } }
		protected ISchedulerHitInfo CurrentHitInfo { get { return MouseHandler.CurrentHitInfo; } }
		protected SchedulerHitInfoCollection CurrentHitInfos { get { return MouseHandler.CurrentHitInfos; } }
		public virtual bool AutoScrollEnabled { get { return false; } }
		public virtual void OnCancelState() {
		}
		public virtual void OnMouseMove(System.Windows.Input.MouseEventArgs e) {
		}
		public virtual void OnMouseDown(System.Windows.Input.MouseEventArgs e) {
		}
		public virtual void OnMouseUp(System.Windows.Input.MouseEventArgs e) {
		}
		public virtual void OnMouseDoubleClick(System.Windows.Input.MouseEventArgs e) {
		}
		public virtual void OnMouseTripleClick(System.Windows.Input.MouseEventArgs e) {
		}
		public virtual void OnMouseWheel(System.Windows.Input.MouseWheelEventArgs e) {
		}
		public virtual void OnLongMouseDown() {
		}
		public virtual void OnDragEnter(System.Windows.DragEventArgs e) {
		}
		public virtual void OnDragOver(System.Windows.DragEventArgs e) {
		}
		public virtual void OnDragDrop(System.Windows.DragEventArgs e) {
		}
		public virtual void OnDragLeave(System.Windows.DragEventArgs e) {
		}
		public virtual void OnGiveFeedback(System.Windows.GiveFeedbackEventArgs e) {
		}
		public virtual void OnMouseCaptureChanged() {
		}
		public virtual void Start() {
		}
		/// <summary>
		/// Overrides must call base so IsFinished turns true;
		/// ExternalAppointmentDragMouseInputState does so before it commits its changes.
		/// </summary>
		public virtual void Finish() {
			this.isFinished = true;
		}
		public virtual void OnQueryContinueDrag(System.Windows.QueryContinueDragEventArgs e) {
		}
		public virtual bool OnPopupMenu(System.Windows.Input.MouseEventArgs e) {
			return false;
		}
		public virtual bool OnPopupMenuShowing() {
			return true;
		}
	}
	#endregion
	#region AppointmentDragResizeMouseInputStateBase
	/// <summary>
	/// DragStateMode starts at None. IsStarted means Initialize, IsContinue means Do, and
	/// IsCancelled means Cancel or Escape held on the handler.
	/// </summary>
	public abstract class AppointmentDragResizeMouseInputStateBase : SchedulerMouseInputState {
		readonly DevExpress.Xpf.Scheduling.Internal.ILayoutContext layoutContext;
		/// <summary>
		/// Captured at construction; its HitPoint is the origin that CanStartDragByPosition
		/// measures the pointer's movement from.
		/// </summary>
		readonly ISchedulerHitInfo pressedHitInfo;
		protected AppointmentDragResizeMouseInputStateBase(SchedulerMouseInputHandler mouseHandler, ISchedulerHitInfo pressedHitInfo, DevExpress.Xpf.Scheduling.Internal.ILayoutContext layoutContext)
			: base(mouseHandler) {
			this.pressedHitInfo = pressedHitInfo;
			this.layoutContext = layoutContext;
			DragStateMode = AppointmentDragStateMode.None;
		}
		protected AppointmentDragStateMode DragStateMode { get; set; }
		internal DevExpress.Xpf.Scheduling.Internal.ILayoutContext LayoutContext {
			get {
				return layoutContext;
			}
		}
		protected bool IsStarted { get { return DragStateMode == AppointmentDragStateMode.Initialize; } }
		protected bool IsContinue { get { return DragStateMode == AppointmentDragStateMode.Do; } }
		/// <summary>
		/// Escape counts as a cancel even while DragStateMode is still Initialize or Do.
		/// </summary>
		public bool IsCancelled { get { return DragStateMode == AppointmentDragStateMode.Cancel || MouseHandler.IsEscapePressed; } }
		/// <summary>
		/// Default to the system minimum drag distances; subclasses may override either axis.
		/// </summary>
		protected virtual double MinHorizontalDrag { get { return System.Windows.SystemParameters.MinimumHorizontalDragDistance; } }
		protected virtual double MinVerticalDrag { get { return System.Windows.SystemParameters.MinimumVerticalDragDistance; } }
		protected ISchedulerHitInfo PressedHitInfo { get { return pressedHitInfo; } }
		/// <summary>
		/// The drag methods pass this layout hit info, not CurrentHitInfo, to the drag behavior.
		/// </summary>
		protected ISchedulerHitInfo LayoutHitInfo { get { return MouseHandler.CurrentLayoutHitInfo; } }
		public override bool AutoScrollEnabled { get { return true; } }
		/// <summary>
		/// Template step: the base Start runs first, then the subclass's StartCore.
		/// </summary>
		public override void Start() {
			base.Start();
			StartCore();
		}
		protected abstract void StartCore();
		/// <summary>
		/// True once the pointer has moved strictly more than the threshold on either axis.
		/// Example: with a horizontal threshold of 4, a move from X 100 to 104 does not qualify but
		/// a move to 105 does; the Y test is made separately.
		/// </summary>
		protected bool CanStartDragByPosition {
			get {
				System.Windows.Point currentPosition = MouseHandler.CurrentMousePosition;
				System.Windows.Point pressedPosition = pressedHitInfo.HitPoint;
				return System.Math.Abs(pressedPosition.X - currentPosition.X) > MinHorizontalDrag || System.Math.Abs(pressedPosition.Y - currentPosition.Y) > MinVerticalDrag;
			}
		}
	}
	#endregion
	#region AppointmentDragMouseInputStateBase
	/// <summary>
	/// Keeps three effect values: the fixed allowed set, the actual effects derived from the
	/// current key states, and the last effects reported to the drag event.
	/// </summary>
	public abstract class AppointmentDragMouseInputStateBase : AppointmentDragResizeMouseInputStateBase {
		/// <summary>
		/// Fixed for the life of the state and passed to CreateActualEffects implementations
		/// through AllowedEffects.
		/// </summary>
		readonly System.Windows.DragDropEffects allowedEffects;
		/// <summary>
		/// Recomputed by CreateActualEffects only when the key states change.
		/// </summary>
		System.Windows.DragDropEffects actualEffects;
		/// <summary>
		/// The value OnDragOver last wrote to the event. OnDragEnter and OnDragLeave write it back.
		/// It stays None until a drag-over is accepted.
		/// </summary>
		System.Windows.DragDropEffects lastDragEffects;
		System.Windows.DragDropKeyStates currentKeyStates;
		protected AppointmentDragMouseInputStateBase(SchedulerMouseInputHandler mouseHandler, ISchedulerHitInfo pressedHitInfo, DevExpress.Xpf.Scheduling.Internal.ILayoutContext layoutContext, System.Windows.DragDropEffects allowedEffects, System.Windows.DragDropKeyStates startKeyStates)
			: base(mouseHandler, pressedHitInfo, layoutContext) {
			this.allowedEffects = allowedEffects;
			this.currentKeyStates = startKeyStates;
			// This abstract call runs inside the base constructor, before any derived constructor
			// body, so allowedEffects and currentKeyStates must be assigned above it. Derived
			// fields are not yet set when it runs.
			this.actualEffects = CreateActualEffects();
			this.lastDragEffects = System.Windows.DragDropEffects.None;
		}
		internal DevExpress.Xpf.Scheduling.Internal.AppointmentDragBehavior DragBehavior { get { return Scheduler.AppointmentDragBehavior; } }
		internal bool ShowDropContextMenu { get; set; }
		internal System.Windows.DragDropEffects ActualEffects { get { return actualEffects; } }
		internal System.Windows.DragDropEffects AllowedEffects { get { return allowedEffects; } }
		internal System.Windows.DragDropEffects LastDragEffects { get { return lastDragEffects; } }
		internal System.Windows.DragDropKeyStates CurrentKeyStates { get { return currentKeyStates; } }
		internal abstract bool InitializeBehavior();
		/// <summary>
		/// A failed InitializeBehavior leaves the mode at None, so IsStarted stays false.
		/// </summary>
		protected override void StartCore() {
			if (InitializeBehavior())
				DragStateMode = AppointmentDragStateMode.Initialize;
			else
				DragStateMode = AppointmentDragStateMode.None;
		}
		/// <summary>
		/// The mode goes to Cancel first, so IsCancelled reads true from here on. Changes are
		/// committed and the handler returns to default only when no drop context menu is requested
		/// and a context exists; otherwise this state stays current.
		/// </summary>
		public override void OnDragDrop(System.Windows.DragEventArgs e) {
			DragStateMode = AppointmentDragStateMode.Cancel;
			DragBehavior.Drop();
			if (!this.ShowDropContextMenu && DragBehavior.Context != null) {
				DragBehavior.CommitChanges(DragBehavior.Context.CurrentEffects);
				MouseHandler.SwitchToDefaultState();
			}
		}
		public override void OnDragOver(System.Windows.DragEventArgs e) {
			// If ContinueDrag refuses, e is left as it came in. Otherwise the effects become None
			// when every target conflicts, or the context's effects otherwise, and a None result
			// also marks the event handled.
			if (DragBehavior.ContinueDrag(LayoutHitInfo, LayoutContext, this.actualEffects)) {
				DevExpress.Xpf.Scheduling.Internal.AppointmentDragContext context = DragBehavior.Context;
				lastDragEffects = context.HasAllConflicts ? System.Windows.DragDropEffects.None : context.CurrentEffects;
				e.Effects = lastDragEffects;
				if (lastDragEffects == System.Windows.DragDropEffects.None)
					e.Handled = true;
			}
		}
		protected abstract System.Windows.IDataObject CreateDataObject();
		protected abstract System.Windows.DragDropEffects CreateActualEffects();
		/// <summary>
		/// Replays a drag-over using the handler's cached event args, so the behavior must have a
		/// Context and the args must not be null. When every target conflicts, the args' effects
		/// are first reset to actualEffects and cached. Position and hit infos are refreshed before
		/// OnDragOver so LayoutHitInfo matches the current point, and the resulting effects are
		/// cached again.
		/// </summary>
		internal virtual void ContinueDragForOfficeScroll() {
			System.Windows.DragEventArgs eventArgs = MouseHandler.CurrentDragEventArgs;
			if (DragBehavior.Context.HasAllConflicts) {
				eventArgs.Effects = this.actualEffects;
				MouseHandler.CacheCurrentDragEffects();
			}
			MouseHandler.CacheCurrentDragPosition();
			MouseHandler.CalculateCurrentHitInfos();
			OnDragOver(eventArgs);
			MouseHandler.CacheCurrentDragEffects();
		}
		public override void OnDragEnter(System.Windows.DragEventArgs e) {
			e.Effects = this.lastDragEffects;
		}
		public override void OnDragLeave(System.Windows.DragEventArgs e) {
			e.Effects = this.lastDragEffects;
			DragBehavior.ClearDragAppointments();
		}
		/// <summary>
		/// A cancel action or Escape undoes the behavior's internal changes with None and returns
		/// the handler to default; any other query only applies a key-state change.
		/// </summary>
		public override void OnQueryContinueDrag(System.Windows.QueryContinueDragEventArgs e) {
			if (e.Action == System.Windows.DragAction.Cancel || e.EscapePressed) {
				DragBehavior.UndoInternalChanges(System.Windows.DragDropEffects.None);
				MouseHandler.SwitchToDefaultState();
			} else
				OnQueryContinueDragCore(e.KeyStates);
		}
		/// <summary>
		/// Does nothing without cached drag args. Effects are recomputed, written into the cached
		/// args and cached only when the key states differ from the last ones, so repeated
		/// identical states cost nothing.
		/// </summary>
		protected void OnQueryContinueDragCore(System.Windows.DragDropKeyStates keyStates) {
			if (MouseHandler.CurrentDragEventArgs == null)
				return;
			if (this.currentKeyStates != keyStates) {
				this.currentKeyStates = keyStates;
				this.actualEffects = CreateActualEffects();
				MouseHandler.CurrentDragEventArgs.Effects = this.actualEffects;
				MouseHandler.CacheCurrentDragEffects();
			}
		}
	}
	#endregion
	#region ExternalAppointmentDragMouseInputState
	/// <summary>
	/// The pressed hit info is the handler's CurrentHitInfo at the moment this state is built.
	/// </summary>
	public class ExternalAppointmentDragMouseInputState : AppointmentDragMouseInputStateBase {
		readonly System.Windows.IDataObject data;
		public ExternalAppointmentDragMouseInputState(SchedulerMouseInputHandler mouseHandler, System.Windows.IDataObject data, DevExpress.Xpf.Scheduling.Internal.ILayoutContext layoutContext, System.Windows.DragDropEffects allowedEffects, System.Windows.DragDropKeyStates startKeyStates)
			: base(mouseHandler, mouseHandler.CurrentHitInfo, layoutContext, allowedEffects, startKeyStates) {
			// The base constructor, including CreateActualEffects, has already run when this null
			// check is made.
			Guard.ArgumentNotNull(data, "data");
			this.data = data;
		}
		protected override System.Windows.IDataObject CreateDataObject() {
			return data;
		}
		/// <summary>
		/// Restores the last effects, then starts the external drag at the current layout hit
		/// point.
		/// </summary>
		public override void OnDragEnter(System.Windows.DragEventArgs e) {
			base.OnDragEnter(e);
			DragBehavior.StartExternalDrag(LayoutHitInfo);
		}
		/// <summary>
		/// Key states from the event are applied first, so a Ctrl change already affects the
		/// effects that the base drag-over passes on.
		/// </summary>
		public override void OnDragOver(System.Windows.DragEventArgs e) {
			base.OnQueryContinueDragCore(e.KeyStates);
			base.OnDragOver(e);
		}
		/// <summary>
		/// Marks the state finished, then commits any pending drag context with its current
		/// effects.
		/// </summary>
		public override void Finish() {
			base.Finish();
			if (DragBehavior.Context != null)
				DragBehavior.CommitChanges(DragBehavior.Context.CurrentEffects);
		}
		/// <summary>
		/// Asks the data for an IEnumerable&lt;AppointmentItem&gt;. If the data holds none, the
		/// as-cast yields null and that null is handed to ExternalInitialize. Each call gets a new
		/// drag calculator from the active view.
		/// </summary>
		internal override bool InitializeBehavior() {
			IEnumerable<AppointmentItem> appointments = data.GetData(typeof(IEnumerable<AppointmentItem>)) as IEnumerable<AppointmentItem>;
			return DragBehavior.ExternalInitialize(appointments, AllowedEffects, ActualEffects, ShowDropContextMenu, this.Scheduler.ActiveView.CreateDragCalculator());
		}
		/// <summary>
		/// Reads KeyStates from the cached args, so those args must not be null, and applies them
		/// before the base replay.
		/// </summary>
		internal override void ContinueDragForOfficeScroll() {
			base.OnQueryContinueDragCore(MouseHandler.CurrentDragEventArgs.KeyStates);
			base.ContinueDragForOfficeScroll();
		}
		/// <summary>
		/// Ctrl held gives None; otherwise Move if allowed, else None. Example: allowed Copy|Move
		/// without Ctrl gives Move; allowed Copy alone gives None.
		/// </summary>
		protected override System.Windows.DragDropEffects CreateActualEffects() {
			if (this.CurrentKeyStates.HasFlag(System.Windows.DragDropKeyStates.ControlKey))
				return System.Windows.DragDropEffects.None;
			else if (this.AllowedEffects.HasFlag(System.Windows.DragDropEffects.Move))
				return System.Windows.DragDropEffects.Move;
			else
				return System.Windows.DragDropEffects.None;
		}
	}
	#endregion
}
