/*
 * Exposes scheduler actions as ICommand objects bound to the owning scheduler. Each command pairs
 * a can-execute test with an action, and both receive the scheduler found through Owner. When the
 * owner is not a SchedulerControl, no command can execute. Command state is re-queried whenever
 * WPF's CommandManager suggests it.
 */
using System;
using System.Linq;
using System.Windows.Input;

namespace DevExpress.Xpf.Scheduling {
	public class SchedulerCommands : SchedulerFrameworkComponent {
		public SchedulerCommands() {
			ShowAppointmentWindowCommand = new SchedulerCommand(this, s => s.SelectedAppointments.Count > 0, s => {
				// The selection is copied first, so the loop is not disturbed if showing a window
				// changes the selection.
				foreach(AppointmentItem appointment in s.SelectedAppointments.ToList())
					s.ShowAppointmentWindow(appointment);
			});
			ShowNewAppointmentWindowCommand = new SchedulerCommand(this, s => s.AppointmentOperationHelper.CanCreateAppointment(false, false), s => s.ShowNewAppointmentWindow());
			ShowRemindersWindowCommand = new SchedulerCommand(this, s => s.AreRemindersAvailable && s.TriggeredReminders.Count > 0, s => s.ShowRemindersWindow());
			ShowTimeRulerWindowCommand = new SchedulerCommand(this, s => s.HitTimeRuler != null, s => s.WindowsBehavior.ShowTimeRulerWindow(s.HitTimeRuler));
			NavigateTodayCommand = new SchedulerCommand(this, s => s.ActiveView != null, s => s.ActiveView.NavigateToday());
			// Go-to-date is available whenever a scheduler is present.
			ShowGotoDateWindowCommand = new SchedulerCommand(this, s => true, s => s.ShowGotoDateWindow());
		}
		public ICommand ShowAppointmentWindowCommand { get; private set; }
		public ICommand ShowNewAppointmentWindowCommand { get; private set; }
		public ICommand ShowRemindersWindowCommand { get; private set; }
		public ICommand ShowTimeRulerWindowCommand { get; private set; }
		public ICommand NavigateTodayCommand { get; private set; }
		public ICommand ShowGotoDateWindowCommand { get; private set; }
		SchedulerControl Scheduler { get { return Owner as SchedulerControl; } }

		class SchedulerCommand : ICommand {
			readonly SchedulerCommands owner;
			readonly Func<SchedulerControl, bool> canExecute;
			readonly Action<SchedulerControl> execute;
			public SchedulerCommand(SchedulerCommands owner, Func<SchedulerControl, bool> canExecute, Action<SchedulerControl> execute) {
				this.owner = owner;
				this.canExecute = canExecute;
				this.execute = execute;
			}
			/// <summary>
			/// No event is stored: subscribers are handed to CommandManager.RequerySuggested, so
			/// bindings re-check CanExecute whenever WPF suggests a requery.
			/// </summary>
			public event EventHandler CanExecuteChanged {
				add { CommandManager.RequerySuggested += value; }
				remove { CommandManager.RequerySuggested -= value; }
			}
			public bool CanExecute(object parameter) {
				SchedulerControl scheduler = owner.Scheduler;
				return scheduler != null && canExecute(scheduler);
			}
			/// <summary>
			/// Execute checks CanExecute again, so a call made when the state no longer allows the
			/// action does nothing.
			/// </summary>
			public void Execute(object parameter) {
				if(CanExecute(parameter))
					execute(owner.Scheduler);
			}
		}
	}
}
