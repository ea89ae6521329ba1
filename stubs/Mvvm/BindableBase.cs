// Stand-in for the outside MVVM library's BindableBase view-model base.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using DevExpress.Mvvm.Native;

namespace DevExpress.Mvvm {
	public abstract class BindableBase : NotifyPropertyChangedBase {
		public static string GetPropertyName<T>(Expression<Func<T>> expression) {
			return ExpressionHelper.GetMemberName(expression);
		}
		readonly Dictionary<string, object> propertyBag = new Dictionary<string, object>();
		protected T GetProperty<T>(Expression<Func<T>> expression) {
			object value;
			return propertyBag.TryGetValue(GetPropertyName(expression), out value) ? (T)value : default(T);
		}
		protected bool SetProperty<T>(Expression<Func<T>> expression, T value) {
			string name = GetPropertyName(expression);
			if(EqualityComparer<T>.Default.Equals(GetProperty(expression), value))
				return false;
			propertyBag[name] = value;
			RaisePropertyChanged(name);
			return true;
		}
	}
}
