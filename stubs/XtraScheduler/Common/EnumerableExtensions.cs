// Stand-in for the scheduling core's sequence helper extensions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.XtraScheduler.Native {
	public static class EnumerableExtensions {
		public static void ForEach<T>(this IEnumerable<T> source, Action<T> action) {
			foreach(T item in source)
				action(item);
		}
		public static bool IsSingle<T>(this IEnumerable<T> source) {
			using(IEnumerator<T> enumerator = source.GetEnumerator())
				return enumerator.MoveNext() && !enumerator.MoveNext();
		}
		public static IList AsListOrDefault(this IEnumerable source) {
			return source as IList;
		}
	}
}
