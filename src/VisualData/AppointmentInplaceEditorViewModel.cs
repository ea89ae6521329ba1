/*
 * View model for editing an appointment's subject in place. It copies the subject when it is
 * constructed. Its commit and cancel commands end the edit through the scheduler's
 * InplaceEditorController.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Internal;

namespace DevExpress.Xpf.Scheduling.VisualData {
	public class AppointmentInplaceEditorViewModel : AppointmentEditViewModelBase {
		public AppointmentInplaceEditorViewModel(AppointmentItem appointment, SchedulerControl scheduler)
			: base(appointment, scheduler) {
			Subject = appointment.Subject;
			CommitCommand = new DelegateCommand(Commit);
			CancelCommand = new DelegateCommand(Cancel);
		}
		public bool IsActive {
			get { return GetProperty(() => IsActive); }
			set { SetProperty(() => IsActive, value); }
		}
		public string Subject {
			get { return GetProperty(() => Subject); }
			set { SetProperty(() => Subject, value); }
		}
		public DelegateCommand CommitCommand { get; private set; }
		public DelegateCommand CancelCommand { get; private set; }
		void Commit() {
			// An empty new appointment is dropped; an unchanged one is only closed.
			bool isNew = IsNewAppointment;
			if(isNew ? !string.IsNullOrEmpty(Subject) : Subject != Appointment.Subject)
				ApplyChanges(false);
			// Close runs whether or not any changes were applied.
			Scheduler.InplaceEditorController.Close();
		}
		void Cancel() {
			// Cancel writes nothing back; only Commit can reach ApplyChanges.
			Scheduler.InplaceEditorController.Cancel();
		}
		/// <summary>
		/// The subject is the only property this editor copies onto the target item.
		/// </summary>
		protected override void ApplyProperties(AppointmentItem target) {
			target.Subject = Subject;
		}
	}
}
