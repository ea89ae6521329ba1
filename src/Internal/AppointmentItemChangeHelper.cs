/*
 * Tracks the appointment edit view models opened on a scheduler. Each one is paired with a
 * SaveAppointmentItem built from its appointment and the scheduler. PopulateAppointment appends to
 * both lists together, so entries at the same index belong to the same view model. Clear closes
 * the in-place editor and empties both lists.
 */
using System.Collections.Generic;
using DevExpress.Xpf.Scheduling.Internal;
namespace DevExpress.Xpf.Scheduling.Internal {
	public class AppointmentItemChangeHelper {
		readonly SchedulerControl scheduler;
		readonly List<SaveAppointmentItem> safeAppointments;
		readonly List<AppointmentEditViewModelBase> appointmentEditViewModels;
		public AppointmentItemChangeHelper(SchedulerControl scheduler) {
			this.scheduler = scheduler;
			this.safeAppointments = new List<SaveAppointmentItem>();
			this.appointmentEditViewModels = new List<AppointmentEditViewModelBase>();
		}
		internal SchedulerControl Scheduler { get { return scheduler; } }
		internal List<AppointmentEditViewModelBase> AppointmentEditViewModels { get { return appointmentEditViewModels; } }
		internal List<SaveAppointmentItem> SafeAppointments { get { return safeAppointments; } }
		/// <summary>
		/// True while the scheduler's in-place editor controller holds a view model.
		/// </summary>
		internal bool IsActivatedInplaceEditor { get { return Scheduler.InplaceEditorController.InplaceEditorViewModel != null; } }
		internal bool HasAppointmentEditViewModels { get { return appointmentEditViewModels.Count > 0; } }
		internal void PopulateAppointment(AppointmentEditViewModelBase viewModel) {
			safeAppointments.Add(new SaveAppointmentItem(viewModel.Appointment, scheduler));
			appointmentEditViewModels.Add(viewModel);
		}
		internal AppointmentEditViewModelBase FindAppointmentEditViewModel(AppointmentItem appointment) {
			// Compares appointments with ==. It returns the first registered view model whose
			// appointment matches, or null when none matches.
			return appointmentEditViewModels.Find(viewModel => viewModel.Appointment == appointment);
		}
		internal void Clear() {
			Scheduler.InplaceEditorController.Close();
			safeAppointments.Clear();
			appointmentEditViewModels.Clear();
		}
	}
}
