// Stand-in for the scheduling core's mapping of one object property to one data field, with an optional value converter.
using System;
using System.Globalization;
namespace DevExpress.XtraScheduler {
	public enum MappingConversionBehavior { None, BetweenFieldAndMapping }
	public interface ISchedulerMappingConverter {
		object Convert(object obj, Type targetType, object parameter);
		object ConvertBack(object obj, Type targetType, object parameter);
	}
	public abstract class MappingBase {
		public virtual string Name { get; set; }
		public string Member { get; set; }
		public virtual Type Type { get { return typeof(object); } }
		public ISchedulerMappingConverter Converter { get; set; }
		public MappingConversionBehavior ConversionBehavior { get; set; }
		protected object DataContext { get; private set; }
		public void SetRowDataContext(object dataContext) {
			DataContext = dataContext;
		}
		public void ClearRowDataContext() {
			DataContext = null;
		}
		public object GetValue(object obj) {
			return GetValueCore(obj);
		}
		public void SetValue(object obj, object value) {
			SetValueCore(obj, value is DBNull ? null : value);
		}
		public abstract object GetValueCore(object obj);
		public abstract void SetValueCore(object obj, object value);
		// Without a converter the mapping's own conversion stores the value; with one, the
		// converter either replaces it or, in BetweenFieldAndMapping, runs on its result.
		protected object GetValueViaConverter<TValue, TResult>(TValue value, object parameter, Func<TValue, TResult> convert) {
			if(Converter == null)
				return convert(value);
			if(ConversionBehavior == MappingConversionBehavior.BetweenFieldAndMapping)
				return Converter.Convert(convert(value), typeof(object), parameter);
			return Converter.Convert(value, typeof(object), parameter);
		}
		protected TResult SetValueViaConverter<TResult, TSource>(TSource value, object parameter, Func<TSource, TResult> convert) {
			if(Converter == null)
				return convert(value);
			if(ConversionBehavior == MappingConversionBehavior.BetweenFieldAndMapping)
				return convert((TSource)Converter.ConvertBack(value, typeof(TSource), parameter));
			return (TResult)Converter.ConvertBack(value, typeof(TResult), parameter);
		}
	}
	public abstract class IntegerPropertyMapping : MappingBase {
		public override Type Type { get { return typeof(int); } }
		protected static int ValueToInt32(object value) {
			if(value == null || value is DBNull)
				return 0;
			return System.Convert.ToInt32(value, CultureInfo.InvariantCulture);
		}
	}
	public abstract class BooleanPropertyMapping : MappingBase {
		public override Type Type { get { return typeof(bool); } }
		protected static bool ValueToBoolean(object value) {
			if(value == null || value is DBNull)
				return false;
			string text = value as string;
			if(text != null) {
				bool result;
				if(bool.TryParse(text, out result))
					return result;
				return System.Convert.ToInt32(text, CultureInfo.InvariantCulture) != 0;
			}
			return System.Convert.ToBoolean(value, CultureInfo.InvariantCulture);
		}
	}
}
