// Stand-in for the outside UI library's item and popup menu event arguments.
using System;

namespace DevExpress.Xpf.Core {
	public class ItemPropertyChangedEventArgs : EventArgs {
	}
	public class ItemsCollectionChangedEventArgs : EventArgs {
	}
	public class PopupMenuShowingEventArgs : EventArgs {
	}
}
