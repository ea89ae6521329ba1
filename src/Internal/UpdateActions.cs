/*
 * Two bit flags: both together is 3, and no member is named for 0.
 */
using System;

namespace DevExpress.Xpf.Scheduling.Internal {
	[Flags]
	public enum UpdateActions {
		UpdateIntervals = 1,
		UpdateResources = 2
	}
}
