/*
 * Base that mirrors an item collection into a data source. It subscribes to every item in the
 * collection, unsubscribes from items that leave, and writes additions, removals and property
 * changes through the source object manager. It writes back only when a manager is set, ready and
 * not locked, so changes made while the lock is held stay in the collection only.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace DevExpress.Xpf.Scheduling.Internal {
	abstract class ItemManager<TItem, TMappings, TCollection, TSourceObjectManager>
		where TItem : SourceObjectContainer
		where TMappings : MappingsBase
		where TCollection : SourceObjectContainerCollection<TItem>, new()
		where TSourceObjectManager : SourceObjectManager<TItem, TMappings, TCollection> {
		/// <summary>
		/// The items subscribed to; each change compares this list with Items to find what was
		/// added or removed.
		/// </summary>
		readonly List<TItem> subscribedItems = new List<TItem>();
		TSourceObjectManager sourceObjectManager;
		protected ItemManager(SchedulerControl scheduler) {
			Scheduler = scheduler;
			Items = new TCollection();
			Items.CollectionChanged += OnItemsCollectionChanged;
		}
		public SchedulerControl Scheduler { get; private set; }
		public TCollection Items { get; private set; }
		public abstract ItemType ItemType { get; }
		public TSourceObjectManager SourceObjectManager {
			get { return sourceObjectManager; }
			set {
				sourceObjectManager = value;
				// Items count as bound only when a ready manager is present; a null manager
				// unbinds them.
				Items.IsBound = value != null && value.IsReady;
			}
		}
		bool CanWriteBack { get { return SourceObjectManager != null && SourceObjectManager.IsReady && !SourceObjectManager.Locker.IsLocked; } }
		protected virtual void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			List<TItem> removed = new List<TItem>();
			// The diff compares against the whole collection instead of the event's item lists, so
			// it also handles a reset.
			foreach(TItem item in subscribedItems)
				if(!Items.Contains(item))
					removed.Add(item);
			foreach(TItem item in removed) {
				subscribedItems.Remove(item);
				item.PropertyChanged -= OnItemPropertyChanged;
				if(CanWriteBack)
					RemoveFromSource(item);
			}
			// The index i is passed on, so the source item is inserted at the same position.
			for(int i = 0; i < Items.Count; i++) {
				TItem item = Items[i];
				if(subscribedItems.Contains(item))
					continue;
				subscribedItems.Add(item);
				item.PropertyChanged += OnItemPropertyChanged;
				if(CanWriteBack)
					AddToSource(item, i);
			}
		}
		protected virtual void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e) {
			if(CanWriteBack)
				SourceObjectManager.WriteItemProperty((TItem)sender, e.PropertyName);
		}
		protected virtual void AddToSource(TItem item, int index) {
			SourceObjectManager.AddItemToSource(item, index);
		}
		protected virtual void RemoveFromSource(TItem item) {
			SourceObjectManager.RemoveItemFromSource(item);
		}
	}
}
