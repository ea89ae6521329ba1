// Stand-in for the outside MVVM library's helper that reads member names from expressions.
using System;
using System.Linq.Expressions;

namespace DevExpress.Mvvm.Native {
	public static class ExpressionHelper {
		public static string GetPropertyName<T, TProperty>(Expression<Func<T, TProperty>> expression) {
			return GetMemberName(expression);
		}
		internal static string GetMemberName(LambdaExpression expression) {
			Expression body = expression.Body;
			UnaryExpression unary = body as UnaryExpression;
			if(unary != null)
				body = unary.Operand;
			return ((MemberExpression)body).Member.Name;
		}
	}
}
