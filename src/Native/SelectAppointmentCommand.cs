/*
 * Command bound to one appointment: Execute makes the active view show it and then selects it
 * alone, and does nothing when the scheduler, the appointment or the active view is missing.
 * CanExecuteChanged drops every handler, so it never fires.
 */
using System;
using System.Windows.Input;

namespace DevExpress.Xpf.Scheduling.Native {
	public class SelectAppointmentCommand : ICommand {
		readonly SchedulerControl scheduler;
		readonly AppointmentItem appointment;
		public SelectAppointmentCommand(SchedulerControl scheduler, AppointmentItem appointment) {
			this.scheduler = scheduler;
			this.appointment = appointment;
		}
		event EventHandler ICommand.CanExecuteChanged { add { } remove { } }
		public bool CanExecute(object parameter) {
			return scheduler != null && appointment != null && scheduler.ActiveView != null;
		}
		public void Execute(object parameter) {
			if(!CanExecute(parameter))
				return;
			scheduler.ActiveView.MakeAppointmentVisible(appointment);
			scheduler.AppointmentSelectionController.SelectSingleAppointment(appointment);
		}
	}
}
