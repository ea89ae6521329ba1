// Stand-in for the scheduling core's mail-client import synchronizer (the client's calendar is an in-memory folder here).
using System;

namespace DevExpress.XtraScheduler.Outlook {
	public abstract class OutlookImportSynchronizer : OutlookSynchronizer {
		public Func<Appointment> AppointmentFactory { get; set; }
		public abstract bool KeepSchedulerData { get; set; }
		internal Appointment CreateAppointment() {
			if(AppointmentFactory == null)
				throw new InvalidOperationException("The import has no AppointmentFactory to create appointments with.");
			return AppointmentFactory();
		}
	}
}
