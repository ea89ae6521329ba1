// Stand-in for the scheduling core's argument check helpers.
using System;
namespace DevExpress.XtraScheduler.Native {
	public static class Exceptions {
		public static void ThrowArgumentException(string propName, object val) {
			throw new ArgumentException(string.Format("Invalid value of {0}: {1}", propName, val ?? "null"), propName);
		}
		public static void ThrowArgumentNullException(string propName) {
			throw new ArgumentNullException(propName);
		}
	}
}
