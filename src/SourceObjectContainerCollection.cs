using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace DevExpress.Xpf.Scheduling {
	public class SourceObjectContainerCollection<T> : ObservableCollection<T> where T : SourceObjectContainer {
		int batchCount;
		bool batchChanged;
		protected virtual bool AllowDuplicates { get { return true; } }
		public bool IsBatchMode { get { return batchCount > 0; } }
		internal bool IsBound { get; set; }
		public bool IsReadOnly { get { return IsBound; } }
		public T GetById(object id) {
			foreach(T item in this)
				if(object.Equals(item.Id, id))
					return item;
			return GetIdFallbackValue();
		}
		protected virtual T GetIdFallbackValue() {
			return null;
		}
		internal void BeginUpdate() {
			batchCount++;
		}
		internal void EndUpdate() {
			if(--batchCount > 0 || !batchChanged)
				return;
			batchChanged = false;
			OnPropertyChanged(new PropertyChangedEventArgs("Count"));
			OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}
		protected override void InsertItem(int index, T item) {
			if(item == null)
				throw new ArgumentNullException("item");
			if(!AllowDuplicates && Contains(item))
				throw new ArgumentException("The item is already in the collection", "item");
			base.InsertItem(index, item);
		}
		protected override void SetItem(int index, T item) {
			if(item == null)
				throw new ArgumentNullException("item");
			if(!AllowDuplicates && IndexOf(item) >= 0 && IndexOf(item) != index)
				throw new ArgumentException("The item is already in the collection", "item");
			base.SetItem(index, item);
		}
		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e) {
			if(IsBatchMode) {
				batchChanged = true;
				return;
			}
			base.OnCollectionChanged(e);
		}
		protected override void OnPropertyChanged(PropertyChangedEventArgs e) {
			if(!IsBatchMode)
				base.OnPropertyChanged(e);
		}
	}
}
