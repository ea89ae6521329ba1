// Stand-in for the scheduling core's helpers that read, write and create data objects by reflection.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace DevExpress.XtraScheduler.Native {
	public static class ReflectionUtils {
		public static object GetPropertyValue(object obj, string propertyName) {
			return GetProperty(obj, propertyName).GetValue(obj);
		}
		public static void SetPropertyValue(object obj, string propertyName, object value) {
			PropertyDescriptor property = GetProperty(obj, propertyName);
			Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
			if(value != null && !type.IsInstanceOfType(value))
				value = type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			property.SetValue(obj, value);
		}
		public static object CreateInstance(Type type, params object[] args) {
			return Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, CultureInfo.InvariantCulture);
		}
		static PropertyDescriptor GetProperty(object obj, string propertyName) {
			PropertyDescriptor property = TypeDescriptor.GetProperties(obj)[propertyName];
			if(property == null)
				throw new MissingMemberException(obj.GetType().FullName, propertyName);
			return property;
		}
	}
}
