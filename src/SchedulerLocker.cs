using System;

namespace DevExpress.Xpf.Scheduling {
	public class SchedulerLocker {
		int lockCount;
		public bool IsLocked { get { return lockCount > 0; } }
		/// <summary>
		/// Counts nested locks; finally undoes the count even when the action throws.
		/// </summary>
		public void DoLockedAction(Action action) {
			lockCount++;
			try {
				action();
			} finally {
				lockCount--;
			}
		}
		public void DoLockedActionIfNotLocked(Action action) {
			if(!IsLocked)
				DoLockedAction(action);
		}
	}
}
