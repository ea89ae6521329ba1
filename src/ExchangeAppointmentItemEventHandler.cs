/*
 * Delegate types for appointment-item events and exception events; each takes the sender and its
 * own argument type.
 */
namespace DevExpress.Xpf.Scheduling {
	public delegate void ExchangeAppointmentItemEventHandler(object sender, ExchangeAppointmentItemEventArgs e);
	public delegate void ExchangeExceptionEventHandler(object sender, ExchangeExceptionEventArgs e);
}
