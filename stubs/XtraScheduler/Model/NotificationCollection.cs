// Stand-in for the scheduling core's list that reports each change after it happens.
using System;
using System.Collections;
using System.Collections.Generic;
namespace DevExpress.XtraScheduler {
	public enum CollectionChangedAction { Add, Remove, Reset }
	public class CollectionChangedEventArgs<T> : EventArgs {
		public CollectionChangedEventArgs(CollectionChangedAction action, T element) {
			Action = action;
			Element = element;
		}
		public CollectionChangedAction Action { get; private set; }
		public T Element { get; private set; }
	}
	public class NotificationCollection<T> : IEnumerable<T> {
		readonly List<T> items = new List<T>();
		public event EventHandler<CollectionChangedEventArgs<T>> CollectionChanged;
		public int Count { get { return items.Count; } }
		public T this[int index] { get { return items[index]; } }
		public int Add(T value) {
			Insert(items.Count, value);
			return items.Count - 1;
		}
		public void Insert(int index, T value) {
			items.Insert(index, value);
			OnInsertComplete(index, value);
			RaiseCollectionChanged(CollectionChangedAction.Add, value);
		}
		public bool Remove(T value) {
			int index = items.IndexOf(value);
			if(index < 0)
				return false;
			RemoveAt(index);
			return true;
		}
		public void RemoveAt(int index) {
			T value = items[index];
			items.RemoveAt(index);
			OnRemoveComplete(index, value);
			RaiseCollectionChanged(CollectionChangedAction.Remove, value);
		}
		public void SetItemValue(int index, T value) {
			RemoveAt(index);
			Insert(index, value);
		}
		public void Clear() {
			items.Clear();
			OnClearComplete();
			RaiseCollectionChanged(CollectionChangedAction.Reset, default(T));
		}
		public int IndexOf(T value) {
			return items.IndexOf(value);
		}
		public IEnumerator<T> GetEnumerator() {
			return items.GetEnumerator();
		}
		IEnumerator IEnumerable.GetEnumerator() {
			return items.GetEnumerator();
		}
		protected virtual void OnInsertComplete(int index, T value) {
		}
		protected virtual void OnRemoveComplete(int index, T value) {
		}
		protected virtual void OnClearComplete() {
		}
		void RaiseCollectionChanged(CollectionChangedAction action, T element) {
			if(CollectionChanged != null)
				CollectionChanged(this, new CollectionChangedEventArgs<T>(action, element));
		}
	}
	public abstract class NamedItemNotificationCollection<T> : NotificationCollection<T> where T : class {
		public T this[string name] {
			get {
				foreach(T item in this)
					if(GetItemName(item) == name)
						return item;
				return null;
			}
		}
		protected abstract string GetItemName(T item);
	}
}
