// Stand-in for the scheduling core's dictionary lookup helpers.
using System;
using System.Collections.Generic;

namespace DevExpress.XtraScheduler.Internal {
	public static class DictionaryExt {
		public static TValue Get<TKey, TValue>(IDictionary<TKey, TValue> dictionary, TKey key) {
			return Get(dictionary, key, default(TValue));
		}
		public static TValue Get<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue) {
			TValue value;
			return dictionary.TryGetValue(key, out value) ? value : defaultValue;
		}
		public static TValue GetOrAdd<TKey, TValue>(IDictionary<TKey, TValue> dictionary, TKey key, Func<TValue> createValue) {
			TValue value;
			if(!dictionary.TryGetValue(key, out value)) {
				value = createValue();
				dictionary.Add(key, value);
			}
			return value;
		}
		public static TValue GetOrAdd<TKey, TValue>(IDictionary<TKey, TValue> dictionary, TKey key, TValue newValue) {
			return GetOrAdd(dictionary, key, () => newValue);
		}
	}
}
