// Stand-in for the scheduling core's event arguments shared by its iCalendar and mail-client exchange.
using System;
using System.ComponentModel;
namespace DevExpress.XtraScheduler {
	public delegate void AppointmentExportingEventHandler(object sender, AppointmentExportingEventArgs e);
	public delegate void AppointmentExportedEventHandler(object sender, AppointmentExportedEventArgs e);
	public delegate void AppointmentImportingEventHandler(object sender, AppointmentImportingEventArgs e);
	public delegate void AppointmentImportedEventHandler(object sender, AppointmentImportedEventArgs e);
	public delegate void ExchangeAppointmentEventHandler(object sender, ExchangeAppointmentEventArgs e);
	public delegate void ExchangeExceptionEventHandler(object sender, ExchangeExceptionEventArgs e);
	public class AppointmentExportingEventArgs : CancelEventArgs {
		public AppointmentExportingEventArgs(Appointment appointment) {
			Appointment = appointment;
		}
		public Appointment Appointment { get; private set; }
	}
	public class AppointmentExportedEventArgs : EventArgs {
		public AppointmentExportedEventArgs(Appointment appointment) {
			Appointment = appointment;
		}
		public Appointment Appointment { get; private set; }
	}
	public class AppointmentImportingEventArgs : CancelEventArgs {
		public AppointmentImportingEventArgs(Appointment appointment) {
			Appointment = appointment;
		}
		public Appointment Appointment { get; private set; }
	}
	public class AppointmentImportedEventArgs : EventArgs {
		public AppointmentImportedEventArgs(Appointment appointment) {
			Appointment = appointment;
		}
		public Appointment Appointment { get; private set; }
	}
	public class ExchangeAppointmentEventArgs : EventArgs {
		public ExchangeAppointmentEventArgs(Appointment appointment, object id) {
			Appointment = appointment;
			Id = id;
		}
		public Appointment Appointment { get; private set; }
		public object Id { get; set; }
	}
	public class ExchangeExceptionEventArgs : EventArgs {
		public ExchangeExceptionEventArgs(Exception originalException) {
			OriginalException = originalException;
		}
		public Exception OriginalException { get; private set; }
		public bool Handled { get; set; }
	}
}
