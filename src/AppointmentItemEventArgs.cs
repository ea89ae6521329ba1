/*
 * Event data carrying one appointment, plus a cancelable variant whose Cancel flag handlers can
 * set. The protected constructors leave the appointment null.
 */
using System;

namespace DevExpress.Xpf.Scheduling {
	public class AppointmentItemEventArgs : EventArgs {
		readonly AppointmentItem appointment;
		protected AppointmentItemEventArgs() { }
		public AppointmentItemEventArgs(AppointmentItem apt) {
			this.appointment = apt;
		}
		public AppointmentItem Appointment { get { return appointment; } }
	}
	public class AppointmentItemCancelEventArgs : AppointmentItemEventArgs {
		protected AppointmentItemCancelEventArgs() { }
		public AppointmentItemCancelEventArgs(AppointmentItem apt) : base(apt) { }
		public bool Cancel { get; set; }
	}
}
