// Stand-in for the outside MVVM library's reentrancy Locker.
using System;

namespace DevExpress.Mvvm {
	public class Locker {
		int lockCount;
		public bool IsLocked { get { return lockCount > 0; } }
		public IDisposable Lock() {
			lockCount++;
			return new Unlocker(this);
		}
		public void DoLockedAction(Action action) {
			using(Lock())
				action();
		}
		public void DoLockedActionIfNotLocked(Action action) {
			if(!IsLocked)
				DoLockedAction(action);
		}
		sealed class Unlocker : IDisposable {
			Locker owner;
			public Unlocker(Locker owner) { this.owner = owner; }
			public void Dispose() {
				if(owner != null)
					owner.lockCount--;
				owner = null;
			}
		}
	}
}
