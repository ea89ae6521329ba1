// Stand-in for the outside MVVM library's property-change notification base.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace DevExpress.Mvvm {
	public abstract class NotifyPropertyChangedBase : INotifyPropertyChanged {
		public event PropertyChangedEventHandler PropertyChanged;
		protected bool SetProperty<T>(ref T storage, T value, string propertyName, Action changedCallback = null) {
			if(EqualityComparer<T>.Default.Equals(storage, value))
				return false;
			storage = value;
			RaisePropertyChanged(propertyName);
			if(changedCallback != null)
				changedCallback();
			return true;
		}
		protected bool SetProperty<T>(ref T storage, T value, Expression<Func<T>> expression, Action changedCallback = null) {
			return SetProperty(ref storage, value, BindableBase.GetPropertyName(expression), changedCallback);
		}
		protected void RaisePropertyChanged(string propertyName) {
			PropertyChangedEventHandler handler = PropertyChanged;
			if(handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}
		protected void RaisePropertyChanged<T>(Expression<Func<T>> expression) {
			RaisePropertyChanged(BindableBase.GetPropertyName(expression));
		}
	}
}
