/*
 * Describes how one scheduler property binds to a data field: a field name, an optional value
 * converter and a conversion behavior. Change notifications use property names computed once from
 * lambda expressions. The type converter and the implicit string conversion let a bare field name
 * stand in for a full Mapping.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using DevExpress.Xpf.Scheduling.Common;
using System.ComponentModel;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling {
	[TypeConverter(typeof(MappingConverter))]
	public class Mapping : FreezableBase {
		static readonly string FieldNameName = GetPropertyName(() => (default(Mapping)).FieldName);
		static readonly string ConverterName = GetPropertyName(() => (default(Mapping)).Converter);
		static readonly string ConversionBehaviorName = GetPropertyName(() => (default(Mapping)).ConversionBehavior);
		string fieldName;
		IValueConverter converter;
		MappingConversionBehavior conversionBehavior;
		/// <summary>
		/// A null or empty name yields null rather than a Mapping, so an unset field name leaves
		/// the mapping absent.
		/// </summary>
		public static implicit operator Mapping(string fieldName) {
			if(string.IsNullOrEmpty(fieldName))
				return null;
			return new Mapping(fieldName);
		}
		public Mapping() { ConversionBehavior = MappingConversionBehavior.None; }
		public Mapping(string fieldName) {
			this.fieldName = fieldName;
			ConversionBehavior = MappingConversionBehavior.None;
		}
		public string FieldName {
			get { return fieldName; }
			set { SetProperty(ref fieldName, value, FieldNameName); }
		}
		public IValueConverter Converter {
			get { return converter; }
			set { SetProperty(ref converter, value, ConverterName); }
		}
		public MappingConversionBehavior ConversionBehavior {
			get { return conversionBehavior; }
			set { SetProperty(ref conversionBehavior, value, ConversionBehaviorName); }
		}
		protected override void FreezeCore() {
		}
	}
}
