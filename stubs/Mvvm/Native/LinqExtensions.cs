// Stand-in for the outside MVVM library's sequence helper extensions.
using System.Collections.Generic;

namespace DevExpress.Mvvm.Native {
	public static class LinqExtensions {
		public static IEnumerable<T> Yield<T>(this T item) {
			yield return item;
		}
	}
}
