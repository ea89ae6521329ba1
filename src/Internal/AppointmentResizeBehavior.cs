/*
 * Runs one appointment resize gesture on the scheduler. Initialize must run first: it builds a
 * context holding a drag/resize view model of the appointment and the resized side, stores the
 * calculator, and resets the change helper with that view model. StartResize and ContinueResize
 * validate the hit cell, let the calculator compute the new bounds, ask the AppointmentResize
 * event, and redraw drag placeholders. CommitResize or CancelResize then removes the placeholders,
 * selects either the changed or the original appointments, and resets the shared state, switching
 * the mouse handler back to its default state.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Utils;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Internal {
	class AppointmentResizeBehavior {
		readonly SchedulerControl scheduler;
		AppointmentResizeContext context;
		AppointmentResizeCalculatorBase calculator;
		public AppointmentResizeBehavior(SchedulerControl scheduler) {
			Guard.ArgumentNotNull(scheduler, "scheduler");
			this.scheduler = scheduler;
		}
		internal AppointmentResizeContext Context {
			get { return context; }
		}
		internal AppointmentResizeCalculatorBase Calculator {
			get { return calculator; }
		}
		internal SchedulerControl Scheduler {
			get { return scheduler; }
		}
		IViewBase ActiveView {
			get { return Scheduler.ActiveView; }
		}
		IViewVisualData ViewVisualData {
			get { return Scheduler.ActiveView.VisualData; }
		}
		AppointmentItemChangeHelper ChangeHelper {
			get { return Scheduler.AppointmentChangeHelper; }
		}
		internal void Initialize(AppointmentItem appointment, ResizedSide resizedSide, AppointmentResizeCalculatorBase calculator) {
			this.context = CreateContext(appointment, resizedSide);
			this.calculator = calculator;
			ChangeHelper.Clear();
			ChangeHelper.PopulateAppointment(context.ViewModels[0]);
		}
		AppointmentResizeContext CreateContext(AppointmentItem appointment, ResizedSide resizedSide) {
			AppointmentDragResizeViewModel viewModel = Scheduler.WindowsBehavior.CreateDragResizeViewModel(appointment);
			return new AppointmentResizeContext() {
				Mode = Scheduler.AppointmentResizeMode,
				ResizedSide = resizedSide,
				ViewModels = {viewModel}
			};
		}
		/// <summary>
		/// During a resize, data manipulation is blocked on the scheduler, and the Move effect is
		/// cached and marked on the view before the first redraw. Clear undoes each of these steps.
		/// </summary>
		internal bool StartResize(ISchedulerHitInfo cellHitInfo, ILayoutContext layoutContext) {
			if(!CanStartResize(cellHitInfo, layoutContext, ResizeState.Start))
				return false;
			SetDataManipulationAllowed(false);
			CacheDragDropEffects(DragDropEffects.Move);
			MarkDragAppointments(DragDropEffects.Move);
			ResizeCore(layoutContext);
			return true;
		}
		internal bool ContinueResize(ISchedulerHitInfo cellHitInfo, ILayoutContext layoutContext) {
			if(!CanContinueResize(cellHitInfo, layoutContext, ResizeState.Continue))
				return false;
			ResizeCore(layoutContext);
			return true;
		}
		/// <summary>
		/// Returns without effect when no resize is in progress (context null), so a repeated
		/// commit or a cancel after a commit does nothing.
		/// </summary>
		internal void CommitResize(ISchedulerHitInfo cellHitInfo) {
			if(context == null)
				return;
			ClearResizedAppointment();
			// Committing needs a primary cell stored by an earlier start or continue, a valid cell
			// under the pointer, a context not flagged HasAllConflicts and the event's Commit
			// approval. Otherwise the original appointments are reselected, as in a cancel.
			if(CanCommitResize(cellHitInfo))
				SelectAppointments(calculator.GetChangedAppointments(context));
			else
				Restore();
			Clear();
		}
		internal void CancelResize() {
			if(context == null)
				return;
			ClearResizedAppointment();
			Restore();
			Clear();
		}
		void Restore() {
			SelectAppointments(context.ViewModels.Select(vm => vm.Appointment));
		}
		void SelectAppointments(IEnumerable<AppointmentItem> appointments) {
			Scheduler.AppointmentSelectionController.SelectAppointments(appointments);
		}
		void Clear() {
			SetDataManipulationAllowed(true);
			CacheDragDropEffects(DragDropEffects.None);
			MarkDragAppointments(DragDropEffects.None);
			ChangeHelper.Clear();
			context = null;
			calculator = null;
			Scheduler.MouseHandler.SwitchToDefaultState();
		}
		internal void ClearResizedAppointment() {
			ViewVisualData.ClearDragAppointments();
		}
		internal void CacheDragDropEffects(DragDropEffects effects) {
			context.CurrentEffects = effects;
		}
		void SetDataManipulationAllowed(bool value) {
			scheduler.IsDataManipulationAllowed = value;
		}
		/// <summary>
		/// The hit cell is stored in the context before calculating, because CanResizeFromEvent
		/// reads PrimaryCellHitInfo and the calculator receives the same context. When the
		/// calculation fails, the event is not raised.
		/// </summary>
		bool CanStartResize(ISchedulerHitInfo cellHitInfo, ILayoutContext layoutContext, ResizeState state) {
			if(!CheckValidBeforeResize(cellHitInfo, layoutContext))
				return false;
			context.PrimaryCellHitInfo = cellHitInfo;
			return calculator.Calculate(context, ActiveView.BaseTimeScale) && CanResizeFromEvent(state);
		}
		bool CanContinueResize(ISchedulerHitInfo cellHitInfo, ILayoutContext layoutContext, ResizeState state) {
			if(!CheckValidBeforeResize(cellHitInfo, layoutContext))
				return false;
			context.PrimaryCellHitInfo = cellHitInfo;
			return calculator.Calculate(context, ActiveView.BaseTimeScale) && CanResizeFromEvent(state);
		}
		bool CanCommitResize(ISchedulerHitInfo cellHitInfo) {
			if(context.PrimaryCellHitInfo == null)
				return false;
			return cellHitInfo != null && CheckValidContextCore(cellHitInfo) && !context.HasAllConflicts
				&& CanResizeFromEvent(ResizeState.Commit);
		}
		/// <summary>
		/// The event sees only the first view model, plus the hit cell's interval and resource, the
		/// resized side and the phase; its Allow value is the answer.
		/// </summary>
		bool CanResizeFromEvent(ResizeState state) {
			ISelectableInterval hitViewModel = context.PrimaryCellHitInfo.ViewModel;
			AppointmentItemResizeEventArgs args = new AppointmentItemResizeEventArgs(context.ViewModels[0], hitViewModel.Interval, 
				hitViewModel.Resource, context.ResizedSide, state);
			Scheduler.RaiseAppointmentResize(args);
			return args.Allow;
		}
		/// <summary>
		/// Each step rebuilds the placeholders from scratch: the layout context is cleared and its
		/// visible appointment cache refreshed before the drag appointments are created.
		/// </summary>
		void ResizeCore(ILayoutContext layoutContext) {
			layoutContext.Clear();
			layoutContext.UpdateVisibleAppointmentsCache();
			ViewVisualData.CreateDragAppointments(layoutContext, context);
		}
		bool CheckValidBeforeResize(ISchedulerHitInfo cellHitInfo, ILayoutContext layoutContext) {
			return cellHitInfo != null && layoutContext != null && CheckValidContextCore(cellHitInfo);
		}
		/// <summary>
		/// Rejects a missing context, a context without view models, and cells whose interval fails
		/// the scheduler's selected-interval validation.
		/// </summary>
		bool CheckValidContextCore(ISchedulerHitInfo cellHitInfo) {
			return context != null &&
				context.ViewModels != null && context.ViewModels.Count > 0 &&
				Scheduler.CheckValidSelectedInterval(cellHitInfo.ViewModel.Interval);
		}
		void MarkDragAppointments(DragDropEffects effects) {
			ViewVisualData.MarkAppointmentsForDrag(effects);
		}
	}
}
