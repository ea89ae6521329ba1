// Stand-in for the scheduling core's list of the resource ids an appointment belongs to.
using System.Collections.ObjectModel;
namespace DevExpress.XtraScheduler {
	public class AppointmentResourceIdCollection : ObservableCollection<object> {
	}
}
