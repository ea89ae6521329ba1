// Stand-in for the outside MVVM library's null-propagating helper extensions.
using System;

namespace DevExpress.Mvvm.Native {
	public static class MayBe {
		public static TResult With<TInput, TResult>(this TInput input, Func<TInput, TResult> evaluator) where TInput : class where TResult : class {
			return input == null ? null : evaluator(input);
		}
		public static TResult Return<TInput, TResult>(this TInput input, Func<TInput, TResult> evaluator, Func<TResult> fallback) where TInput : class {
			if(input != null)
				return evaluator(input);
			return fallback == null ? default(TResult) : fallback();
		}
		public static TInput Do<TInput>(this TInput input, Action<TInput> action) where TInput : class {
			if(input != null)
				action(input);
			return input;
		}
	}
}
