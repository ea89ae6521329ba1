/*
 * Event data that holds one Direction, set once in the constructor and read-only afterwards.
 */
using System;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class ReportExtendBoundaryEventArgs : EventArgs {
		public ReportExtendBoundaryEventArgs(Direction direction) {
			Direction = direction;
		}
		public Direction Direction { get; private set; }
	}
}
