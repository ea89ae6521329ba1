// Stand-in for the scheduling core's ResizedSide: which edge of an appointment a resize moves.
namespace DevExpress.XtraScheduler {
	public enum ResizedSide {
		Start,
		End,
		AtStartTime = Start
	}
}
