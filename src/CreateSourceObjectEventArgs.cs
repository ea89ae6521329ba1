/*
 * Event data that pairs an appointment with a settable Instance for a handler to supply.
 */
using System;

namespace DevExpress.Xpf.Scheduling {
	public class CreateSourceObjectEventArgs : EventArgs {
		public CreateSourceObjectEventArgs(AppointmentItem appointment) {
			Appointment = appointment;
		}
		public AppointmentItem Appointment { get; private set; }
		public object Instance { get; set; }
	}
}
