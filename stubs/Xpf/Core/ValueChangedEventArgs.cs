// Stand-in for the outside UI library's typed value-change event arguments and handler.
using System;

namespace DevExpress.Xpf.Core {
	public delegate void ValueChangedEventHandler<T>(object sender, ValueChangedEventArgs<T> e);
	public class ValueChangedEventArgs<T> : EventArgs {
		public ValueChangedEventArgs(T oldValue, T newValue) {
			OldValue = oldValue;
			NewValue = newValue;
		}
		public T OldValue { get; private set; }
		public T NewValue { get; private set; }
	}
}
