// Stand-in for the outside MVVM library's freezable bindable base.
using System;

namespace DevExpress.Mvvm.Native {
	public abstract class FreezableBase : BindableBase {
		public static void ThrowCannotModifyFrozenObject() {
			throw new InvalidOperationException("Cannot modify a frozen object.");
		}
		bool isFrozen;
		public void Freeze() {
			if(isFrozen)
				return;
			FreezeCore();
			isFrozen = true;
		}
		protected virtual void FreezeCore() { }
		protected bool SetProperty<T>(ref T storage, T value, string propertyName) {
			if(isFrozen)
				ThrowCannotModifyFrozenObject();
			return base.SetProperty(ref storage, value, propertyName);
		}
	}
}
