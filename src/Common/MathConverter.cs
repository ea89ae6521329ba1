/*
 * A multi-binding converter that returns the larger of exactly two bound values. Type must have a
 * value, but Max is the only operation, so the value itself is never read. Converting back is not
 * supported.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;
using System.Linq;
using System.Globalization;
namespace DevExpress.Xpf.Scheduling.Common {
	public class MathConverter : IMultiValueConverter {
		public enum OperationType { Max }
		public OperationType? Type { get; set; }
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
			if(!Type.HasValue)
				throw new ArgumentNullException("Type");
			// Any number of bound values other than two throws.
			if(values.Count() != 2)
				throw new InvalidOperationException();
			return Max(values[0], values[1]);
		}
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) {
			throw new NotSupportedException();
		}
		static object Max(object value1, object value2) {
			 // Dynamic dispatch picks the Math.Max overload at run time from the values' actual
			 // types. For example, two boxed doubles 3.0 and 5.5 give 5.5.
			 return Math.Max((dynamic)value1, (dynamic)value2);
		}
	}
}
