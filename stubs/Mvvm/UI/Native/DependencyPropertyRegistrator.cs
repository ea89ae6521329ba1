// Stand-in for the outside MVVM library's fluent registrator of dependency properties.
using System;
using System.Linq.Expressions;
using System.Windows;
using DevExpress.Mvvm.Native;

namespace DevExpress.Mvvm.UI.Native {
	public class DependencyPropertyRegistrator<T> where T : DependencyObject {
		public static DependencyPropertyRegistrator<T> New() {
			return new DependencyPropertyRegistrator<T>();
		}
		DependencyPropertyRegistrator() { }
		public DependencyPropertyRegistrator<T> OverrideDefaultStyleKey() {
			StyleKeyAccess.Property.OverrideMetadata(typeof(T), new FrameworkPropertyMetadata(typeof(T)));
			return this;
		}
		public DependencyPropertyRegistrator<T> OverrideMetadata(DependencyProperty property, object defaultValue) {
			property.OverrideMetadata(typeof(T), new FrameworkPropertyMetadata(defaultValue));
			return this;
		}
		public DependencyPropertyRegistrator<T> Register<TProperty>(Expression<Func<T, TProperty>> property, out DependencyProperty propertyField, TProperty defaultValue = default(TProperty), Action<T, TProperty, TProperty> changedCallback = null, Func<T, TProperty, TProperty> coerceCallback = null) {
			propertyField = DependencyProperty.Register(ExpressionHelper.GetPropertyName(property), typeof(TProperty), typeof(T), CreateMetadata(defaultValue, FrameworkPropertyMetadataOptions.None, ToCallback(changedCallback), ToCallback(coerceCallback)));
			return this;
		}
		public DependencyPropertyRegistrator<T> Register<TProperty>(Expression<Func<T, TProperty>> property, out DependencyProperty propertyField, TProperty defaultValue, Action<T> changedCallback) {
			return Register(property, out propertyField, defaultValue, (d, oldValue, newValue) => changedCallback(d));
		}
		public DependencyPropertyRegistrator<T> Register<TProperty>(Expression<Func<T, TProperty>> property, out DependencyProperty propertyField, TProperty defaultValue, Func<T, TProperty, TProperty> coerceCallback) {
			return Register(property, out propertyField, defaultValue, null, coerceCallback);
		}
		public DependencyPropertyRegistrator<T> Register<TProperty>(Expression<Func<T, TProperty>> property, out DependencyProperty propertyField, TProperty defaultValue, Action<T, DependencyPropertyChangedEventArgs> changedCallback) {
			propertyField = DependencyProperty.Register(ExpressionHelper.GetPropertyName(property), typeof(TProperty), typeof(T), CreateMetadata(defaultValue, FrameworkPropertyMetadataOptions.None, (d, e) => changedCallback((T)d, e), null));
			return this;
		}
		public DependencyPropertyRegistrator<T> RegisterReadOnly<TProperty>(Expression<Func<T, TProperty>> property, out DependencyPropertyKey propertyKey, out DependencyProperty propertyField, TProperty defaultValue, Action<T, TProperty, TProperty> changedCallback = null) {
			return RegisterReadOnly(property, out propertyKey, out propertyField, defaultValue, FrameworkPropertyMetadataOptions.None, changedCallback);
		}
		public DependencyPropertyRegistrator<T> RegisterReadOnly<TProperty>(Expression<Func<T, TProperty>> property, out DependencyPropertyKey propertyKey, out DependencyProperty propertyField, TProperty defaultValue, FrameworkPropertyMetadataOptions options, Action<T, TProperty, TProperty> changedCallback = null) {
			propertyKey = DependencyProperty.RegisterReadOnly(ExpressionHelper.GetPropertyName(property), typeof(TProperty), typeof(T), CreateMetadata(defaultValue, options, ToCallback(changedCallback), null));
			propertyField = propertyKey.DependencyProperty;
			return this;
		}
		static FrameworkPropertyMetadata CreateMetadata(object defaultValue, FrameworkPropertyMetadataOptions options, PropertyChangedCallback changedCallback, CoerceValueCallback coerceCallback) {
			return new FrameworkPropertyMetadata(defaultValue, options, changedCallback, coerceCallback);
		}
		static PropertyChangedCallback ToCallback<TProperty>(Action<T, TProperty, TProperty> callback) {
			if(callback == null)
				return null;
			return (d, e) => callback((T)d, (TProperty)e.OldValue, (TProperty)e.NewValue);
		}
		static CoerceValueCallback ToCallback<TProperty>(Func<T, TProperty, TProperty> callback) {
			if(callback == null)
				return null;
			return (d, value) => callback((T)d, (TProperty)value);
		}
		sealed class StyleKeyAccess : FrameworkElement {
			public static DependencyProperty Property { get { return DefaultStyleKeyProperty; } }
		}
	}
}
