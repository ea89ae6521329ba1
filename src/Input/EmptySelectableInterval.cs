/*
 * Null-object ISelectableInterval shared through one static instance: its interval is Empty, its
 * resource is the empty resource item, and it is never selected.
 */
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling.Input {
	public class EmptySelectableInterval : ISelectableInterval {
		static ISelectableInterval instance = new EmptySelectableInterval();
		public static ISelectableInterval Instance { get { return instance; } }
		#region ISelectableInterval Members
		public DateTimeRange Interval { get { return DateTimeRange.Empty; } }
		public ResourceItem Resource { get { return ResourceItemEmpty.Resource; } }
		public bool IsSelected { get { return false; } }
		#endregion
	}
}
