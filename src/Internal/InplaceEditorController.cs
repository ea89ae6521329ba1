/*
 * Opens and closes the scheduler's in-place appointment editor and keeps a single current editor
 * view model. Each Show method first cancels any open editor, checks permissions and conflicts,
 * and then attaches a new AppointmentInplaceEditorViewModel to an appointment or cell view model.
 * For a new appointment with no cell, it adds a temporary appointment to the active view's layout
 * context and reapplies layout so that a view model exists. Cancelling removes that appointment
 * and reapplies layout again.
 */
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Internal
{
    class InplaceEditorController
    {
        public InplaceEditorController(SchedulerControl scheduler)
        {
            Scheduler = scheduler;
        }
        
        public AppointmentInplaceEditorViewModel InplaceEditorViewModel {
            get;
            private set;
        }
        SchedulerControl Scheduler { get; set; }
        /// <summary>
        /// Set only by ShowOnNewAppointment. While it is set, CancelIfOpen removes this appointment
        /// from the layout context.
        /// </summary>
        AppointmentItem LayoutContextAppointment { get; set; }
        public void ShowOnExistingAppointment(AppointmentItem appointment)
        {
            // Any open editor is cancelled first, even when the checks below then refuse to show a
            // new one.
            CancelIfOpen();
            if (!CanShow(appointment) || !Scheduler.AppointmentOperationHelper.CanEditAppointment(appointment)) 
                return;
            // The editor attaches to the appointment's existing view model. If the active view
            // shows no view model for the appointment, nothing opens.
            var viewModel = Scheduler.ActiveView.VisualData.FindAppointmentViewModel(appointment);
            if(viewModel == null)
                return;
            InplaceEditorViewModel = CreateEditorViewModel(appointment);
            viewModel.EditorViewModel = InplaceEditorViewModel;
        }
        public void ShowOnCell(CellViewModel cellViewModel)
        {
            CancelIfOpen();
            if (!Scheduler.AppointmentOperationHelper.CanCreateAppointment(false, false)) return;
            var newAppointment = Scheduler.WindowsBehavior.CreateNewAppointmentItem(false, false);
            // The new appointment is assigned to the resource of the cell the editor is placed on,
            // before its conflicts are checked.
            newAppointment.ResourceId = cellViewModel.Resource.Id;
            if (!CanShow(newAppointment)) return;
            if (!IsConflictResolved(newAppointment))
                return;
            InplaceEditorViewModel = CreateEditorViewModel(newAppointment);
            cellViewModel.EditorViewModel = InplaceEditorViewModel;
        }
        public void ShowOnNewAppointment()
        {
            CancelIfOpen();
            if (!Scheduler.AppointmentOperationHelper.CanCreateAppointment(false, false)) return;
            var newAppointment = Scheduler.WindowsBehavior.CreateNewAppointmentItem(false, false);
            if (!CanShow(newAppointment)) return;
            if (!IsConflictResolved(newAppointment))
                return;
            LayoutContextAppointment = newAppointment;
            // The temporary appointment has to be in the layout context, and layout reapplied,
            // before a view model for it can be found.
            Scheduler.ActiveView.LayoutContext.Add(LayoutContextAppointment);
            Scheduler.ApplyChangesCore(SchedulerChangeType.InplaceEditor);
            var viewModel = Scheduler.ActiveView.VisualData.FindAppointmentViewModel(LayoutContextAppointment);
            // When layout produced no view model, the temporary appointment is taken back out, so
            // no editor and no stray appointment remain.
            if(viewModel == null) {
                Scheduler.ActiveView.LayoutContext.Remove(LayoutContextAppointment);
                LayoutContextAppointment = null;
                return;
            }
            
            InplaceEditorViewModel = CreateEditorViewModel(LayoutContextAppointment);
            viewModel.EditorViewModel = InplaceEditorViewModel;
        }
        internal void Cancel()
        {
            CancelIfOpen();
        }
        /// <summary>
        /// Runs the editor's commit command with a null parameter. Nothing happens when no editor
        /// is open.
        /// </summary>
        internal void CommitIfOpened()
        {
            if (InplaceEditorViewModel == null)
                return;
            InplaceEditorViewModel.CommitCommand.Execute(null);
        }
        internal void Close()
        {
            if (InplaceEditorViewModel == null)
                return;
            // When the editor isn't on a new appointment, forgetting the temporary appointment
            // here keeps CancelIfOpen from removing it from the layout context or reapplying
            // layout.
            if(LayoutContextAppointment != null && !InplaceEditorViewModel.IsNewAppointment)
                LayoutContextAppointment = null;
            CancelIfOpen();
        }
        void CancelIfOpen()
        {
            if (InplaceEditorViewModel == null)
                return;
            // Layout is reapplied only when a temporary appointment was removed, and only after
            // the editor state below has been cleared.
            var isLayoutChanged = false;
            if (LayoutContextAppointment != null)
            {
                Scheduler.ActiveView.LayoutContext.Remove(LayoutContextAppointment);
                LayoutContextAppointment = null;
                isLayoutChanged = true;
            }
            InplaceEditorViewModel.IsActive = false;
            LayoutContextAppointment = null;
            InplaceEditorViewModel = null;
            if (isLayoutChanged)
                Scheduler.ApplyChangesCore(SchedulerChangeType.InplaceEditor);
        }
        AppointmentInplaceEditorViewModel CreateEditorViewModel(AppointmentItem appointment)
        {
            // Every editor starts active. CancelIfOpen sets IsActive to false when it closes the
            // editor.
            return new AppointmentInplaceEditorViewModel(appointment, Scheduler) { IsActive = true };
        }
        bool IsConflictResolved(AppointmentItem appointment)
        {
            var helper = Scheduler.AppointmentOperationHelper;
            // Passes a copy together with the appointment itself and false as the last argument. A
            // false result keeps the editor closed.
            return helper.IsConflictResolved(appointment.Copy(), appointment, false);
        }
        bool CanShow(AppointmentItem appointment)
        {
            return Scheduler.AppointmentOperationHelper.CanInplaceEditorShow(appointment);
        }
    }
}
