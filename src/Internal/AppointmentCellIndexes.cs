/*
 * Holds the first and last cell index of a span; both are set once in the constructor.
 */
namespace DevExpress.Xpf.Scheduling.Internal {
	class AppointmentCellIndexes {
		public AppointmentCellIndexes(int firstCellIndex, int lastCellIndex) {
			FirstCellIndex = firstCellIndex;
			LastCellIndex = lastCellIndex;
		}
		public int FirstCellIndex { get; private set; }
		public int LastCellIndex { get; private set; }
	}
}
