// Stand-in for the scheduling core's plain list of appointments.
using System.Collections.Generic;
namespace DevExpress.XtraScheduler {
	public class AppointmentBaseCollection : List<Appointment> {
	}
}
