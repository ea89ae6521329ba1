/*
 * Event arguments for operations on appointment items. Allow starts true, so a handler must set it
 * to false to block the operation. Recurring normally asks the appointment whether it recurs.
 */
using System.Windows;
namespace DevExpress.Xpf.Scheduling {
	public class AppointmentItemOperationEventArgs : AppointmentItemEventArgs {
		bool allow = true;
		public AppointmentItemOperationEventArgs(AppointmentItem apt) : base(apt) { }
		protected AppointmentItemOperationEventArgs() { }
		public bool Allow { get { return allow; } set { allow = value; } }
		public virtual bool Recurring { get { return Appointment.IsRecurring; } }
	}
	public class NewAppointmentItemOperationEventArgs : AppointmentItemOperationEventArgs {
		bool recurring;
		public NewAppointmentItemOperationEventArgs() { }
		public NewAppointmentItemOperationEventArgs(bool recurring) { this.recurring = recurring; }
		/// <summary>
		/// The new-item variant reads the stored flag instead of the appointment, so it reflects
		/// only the constructor argument or the last SetRecurring call.
		/// </summary>
		public override bool Recurring { get { return recurring; } }
		public void SetRecurring(bool recurring) { this.recurring = recurring; }
	}
}
