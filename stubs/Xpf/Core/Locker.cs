// Stand-in for the outside UI library's nesting lock counter.
using System;

namespace DevExpress.Xpf.Core {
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
			public Unlocker(Locker owner) {
				this.owner = owner;
			}
			public void Dispose() {
				if(owner == null) return;
				owner.lockCount--;
				owner = null;
			}
		}
	}
}
