/*
 * Extension helpers for properties that hold scheduler components. OnPropertyChanged detaches the
 * outgoing component and attaches the incoming one, first taking it away from any other owner.
 * CoerceProperty and InitProperty replace a null value with a new default instance unless null is
 * allowed.
 */
using System;
using System.Windows;

namespace DevExpress.Xpf.Scheduling.Internal {
	internal static class SchedulerComponentHelper {
		public static void OnPropertyChanged(this ISchedulerComponentOwner owner, ISchedulerComponent oldValue, ISchedulerComponent newValue) {
			// The old component is detached only while it is still attached to this owner. A
			// component that has already moved to another owner is left alone.
			if(oldValue != null && oldValue.IsAttached && oldValue.Owner == owner)
				oldValue.Detach();
			if(newValue == null)
				return;
			if(newValue.IsAttached) {
				if(newValue.Owner == owner)
					return;
				newValue.Detach();
			}
			newValue.Attach(owner);
		}
		public static T CoerceProperty<T>(this ISchedulerComponentOwner owner, T value, bool allowNull = false) where T : class, ISchedulerComponent, new() {
			if(value == null && !allowNull)
				return new T();
			return value;
		}
		public static void InitProperty<T>(this SchedulerControlBase owner, T value, bool allowNull, Action<T> setValue) where T : class, ISchedulerComponent, new() {
			setValue(CoerceProperty(owner, value, allowNull));
		}
		public static void InitProperty<T>(this SchedulerControlBase owner, DependencyProperty property, T value, bool allowNull) where T : class, ISchedulerComponent, new() {
			T coercedValue = CoerceProperty(owner, value, allowNull);
			// SetCurrentValue is called only when coercion produced a new instance. The check is
			// by reference, so a non-null value is never written back.
			if(coercedValue != value)
				owner.SetCurrentValue(property, coercedValue);
		}
	}
}
