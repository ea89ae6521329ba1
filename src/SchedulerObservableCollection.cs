using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace DevExpress.Xpf.Scheduling {
	public class SchedulerObservableCollection<T> : ObservableCollection<T> {
		public void AddRange(IEnumerable<T> items) {
			// Adds all items under a single Reset notification instead of one event per item.
			CheckReentrancy();
			foreach(T item in items)
				Items.Add(item);
			OnPropertyChanged(new PropertyChangedEventArgs("Count"));
			OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}
		public int BinarySearch(T item, IComparer<T> comparer) {
			// Expects the items to be sorted by the same comparer.
			return ((List<T>)Items).BinarySearch(item, comparer);
		}
	}
}
