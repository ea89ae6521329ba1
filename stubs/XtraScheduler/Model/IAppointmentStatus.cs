// Stand-in for the scheduling core's appointment status contract.
namespace DevExpress.XtraScheduler {
	public interface IAppointmentStatus {
		object Id { get; }
	}
}
