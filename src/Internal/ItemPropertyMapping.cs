/*
 * Mapping bases that link a data-source field to an item. One works through a getter and setter
 * pair and converts raw source values; the other uses the item's custom-field dictionary under the
 * mapping's name.
 */
using System;
using System.Globalization;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Internal {
	public abstract class ItemPropertyMapping<TItem, TValue> : MappingBase {
		readonly string name;
		readonly Func<TItem, TValue> getter;
		readonly Action<TItem, TValue> setter;
		protected ItemPropertyMapping(string name, Func<TItem, TValue> getter, Action<TItem, TValue> setter) {
			this.name = name;
			this.getter = getter;
			this.setter = setter;
		}
		/// <summary>
		/// The name is fixed at construction; assignments are ignored.
		/// </summary>
		public override string Name { get { return name; } set { } }
		public override Type Type { get { return typeof(TValue); } }
		public override object GetValueCore(object obj) {
			return GetValueViaConverter(getter((TItem)obj), obj, x => ToSource(x));
		}
		public override void SetValueCore(object obj, object val) {
			setter((TItem)obj, SetValueViaConverter(val, DataContext, x => FromSource(x)));
		}
		protected virtual object ToSource(TValue value) {
			return value;
		}
		protected virtual TValue FromSource(object value) {
			// Null and DBNull both give the type's default, for example false for bool.
			if(value == null || value is DBNull)
				return default(TValue);
			if(value is TValue)
				return (TValue)value;
			// Other values are converted with the invariant culture, and nullable targets are
			// unwrapped: the string "5" for an int? mapping becomes 5.
			return (TValue)Convert.ChangeType(value, Nullable.GetUnderlyingType(typeof(TValue)) ?? typeof(TValue), CultureInfo.InvariantCulture);
		}
	}
	public abstract class ItemCustomFieldMapping<TItem> : MappingBase where TItem : SourceObjectContainer {
		public override Type Type { get { return typeof(object); } }
		public override object GetValueCore(object obj) {
			return GetValueViaConverter(((TItem)obj).CustomFields[Name], obj, x => x);
		}
		/// <summary>
		/// DBNull from the source is stored as null in the custom fields.
		/// </summary>
		public override void SetValueCore(object obj, object val) {
			((TItem)obj).CustomFields[Name] = SetValueViaConverter(val, DataContext, x => x is DBNull ? null : x);
		}
	}
}
