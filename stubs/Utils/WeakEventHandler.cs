// Stand-in for the outside utility library's event forwarder that holds its subscriber weakly.
using System;

namespace DevExpress.Data.Utils {
	public class WeakEventHandler<TOwner, TEventArgs, THandler> where TOwner : class {
		readonly WeakReference ownerReference;
		readonly Action<TOwner, object, TEventArgs> onEvent;
		readonly Action<WeakEventHandler<TOwner, TEventArgs, THandler>, object> onDetach;
		public WeakEventHandler(TOwner owner, Action<TOwner, object, TEventArgs> onEvent, Action<WeakEventHandler<TOwner, TEventArgs, THandler>, object> onDetach, Func<WeakEventHandler<TOwner, TEventArgs, THandler>, THandler> createHandler) {
			ownerReference = new WeakReference(owner);
			this.onEvent = onEvent;
			this.onDetach = onDetach;
			Handler = createHandler(this);
		}
		public THandler Handler { get; private set; }
		public void OnEvent(object sender, TEventArgs e) {
			TOwner owner = (TOwner)ownerReference.Target;
			if(owner != null)
				onEvent(owner, sender, e);
			else
				onDetach(this, sender);
		}
	}
}
