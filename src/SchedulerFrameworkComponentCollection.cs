using System.Collections.ObjectModel;

namespace DevExpress.Xpf.Scheduling {
	public class SchedulerFrameworkComponentCollection<T> : ObservableCollection<T>, ISchedulerComponent where T : ISchedulerComponent {
		ISchedulerComponentOwner owner;
		/// <summary>
		/// Items are attached before they enter the collection and detached only after they leave
		/// it.
		/// </summary>
		protected override void InsertItem(int index, T item) {
			AttachItem(item);
			base.InsertItem(index, item);
		}
		protected override void SetItem(int index, T item) {
			T oldItem = this[index];
			AttachItem(item);
			base.SetItem(index, item);
			DetachItem(oldItem);
		}
		protected override void RemoveItem(int index) {
			T item = this[index];
			base.RemoveItem(index);
			DetachItem(item);
		}
		protected override void ClearItems() {
			// Items are copied first because ClearItems empties the list before they are detached.
			T[] items = new T[Count];
			CopyTo(items, 0);
			base.ClearItems();
			foreach(T item in items)
				DetachItem(item);
		}
		void AttachItem(T item) {
			if(owner != null && item != null)
				item.Attach(owner);
		}
		void DetachItem(T item) {
			// Items are attached or detached only while the collection has an owner; null items
			// are skipped.
			if(owner != null && item != null && item.IsAttached)
				item.Detach();
		}
		bool ISchedulerComponent.IsStandalone { get { return false; } }
		bool ISchedulerComponent.IsAttached { get { return owner != null; } }
		ISchedulerComponentOwner ISchedulerComponent.Owner { get { return owner; } }
		/// <summary>
		/// Attaching the collection attaches every item it already holds.
		/// </summary>
		void ISchedulerComponent.Attach(ISchedulerComponentOwner owner) {
			this.owner = owner;
			foreach(T item in this)
				AttachItem(item);
		}
		void ISchedulerComponent.Detach() {
			foreach(T item in this)
				DetachItem(item);
			owner = null;
		}
	}
}
