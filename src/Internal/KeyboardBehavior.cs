/*
 * Turns key presses and typed text into scheduler actions while no in-place editor is active.
 * Arrow, paging, Home and End keys move the selection, and Shift extends it. Enter opens an
 * appointment window, F2 edits the single selected appointment in place, and Delete removes the
 * selection. Typing with no appointment selected starts a new appointment with the typed text as
 * its subject.
 */
using System.Linq;
using System.Windows.Input;

namespace DevExpress.Xpf.Scheduling.Internal {
	class KeyboardBehavior {
		readonly SchedulerControl scheduler;
		public KeyboardBehavior(SchedulerControl scheduler) {
			this.scheduler = scheduler;
		}
		bool CanHandle {
			get {
				var editor = scheduler.InplaceEditorController.InplaceEditorViewModel;
				return scheduler.ActiveView != null && (editor == null || !editor.IsActive);
			}
		}
		public void OnKeyDown(KeyEventArgs e) {
			// Events that are already handled, or that arrive with no view or while an editor is
			// active, are left alone.
			if(e.Handled || !CanHandle)
				return;
			SelectionAction? action = GetSelectionAction(e.Key);
			if(action != null) {
				scheduler.ActiveView.MoveSelection(action.Value, (Keyboard.Modifiers & ModifierKeys.Shift) != 0);
				e.Handled = true;
				return;
			}
			var appointments = scheduler.SelectedAppointments.ToList();
			switch(e.Key) {
				case Key.Enter:
					// With any appointment selected, Enter opens the appointment window; otherwise
					// it opens the new-appointment window. The key stays unhandled if the command
					// cannot run.
					ICommand command = appointments.Count > 0 ? scheduler.Commands.ShowAppointmentWindowCommand : scheduler.Commands.ShowNewAppointmentWindowCommand;
					if(command.CanExecute(null)) {
						command.Execute(null);
						e.Handled = true;
					}
					break;
				case Key.F2:
					// F2 needs exactly one selected appointment.
					if(appointments.Count == 1) {
						scheduler.InplaceEditorController.ShowOnExistingAppointment(appointments[0]);
						e.Handled = true;
					}
					break;
				case Key.Delete:
					// The helper checks the whole list before anything is removed, so either all
					// selected appointments are removed or none.
					if(scheduler.AppointmentOperationHelper.CanDeleteAppointments(appointments)) {
						foreach(AppointmentItem appointment in appointments)
							scheduler.RemoveAppointment(appointment);
						e.Handled = true;
					}
					break;
			}
		}
		public void OnTextInput(TextCompositionEventArgs e) {
			// Typing over selected cells starts an in-place editor for a new appointment.
			if(e.Handled || !CanHandle || string.IsNullOrEmpty(e.Text) || char.IsControl(e.Text[0]) || scheduler.SelectedAppointments.Count > 0)
				return;
			scheduler.InplaceEditorController.ShowOnNewAppointment();
			var editor = scheduler.InplaceEditorController.InplaceEditorViewModel;
			if(editor != null) {
				// The subject is set to the typed text, so the first keystroke starts it.
				editor.Subject = e.Text;
				e.Handled = true;
			}
		}
		static SelectionAction? GetSelectionAction(Key key) {
			switch(key) {
				case Key.Left: return SelectionAction.Left;
				case Key.Right: return SelectionAction.Right;
				case Key.Up: return SelectionAction.Up;
				case Key.Down: return SelectionAction.Down;
				case Key.PageUp: return SelectionAction.PageUp;
				case Key.PageDown: return SelectionAction.PageDown;
				case Key.Home: return SelectionAction.Home;
				case Key.End: return SelectionAction.End;
			}
			// Other keys give null, so OnKeyDown goes on to the command keys.
			return null;
		}
	}
}
