/*
 * Loads items of one kind from a bound source (a DataTable, a DataView or any IEnumerable) into
 * the scheduler's item collection and writes item edits back. NotifySourceChanged re-reads the
 * source and subscribes to its change events. That call, and setting Scheduler or Mappings,
 * rebuild the actual mappings. IsReady needs a scheduler, actual mappings and a source.
 * LoadObjects rebuilds the whole collection in one batch, and later source events update single
 * items. A shared locker wraps loads and write-backs, and source events that arrive while it is
 * locked are ignored.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Xpf.Scheduling.Internal {
	abstract class SourceObjectManager<TItem, TMappings, TCollection>
		where TItem : SourceObjectContainer
		where TMappings : MappingsBase
		where TCollection : SourceObjectContainerCollection<TItem> {
		/// <summary>
		/// Both source event handlers return at once while this is locked.
		/// </summary>
		readonly SchedulerLocker locker = new SchedulerLocker();
		SchedulerControl scheduler;
		TMappings mappings;
		/// <summary>
		/// Holds the exact instance that was subscribed, so UnsubscribeSource detaches from that
		/// object even after EnumerableSource has changed.
		/// </summary>
		object subscribedSource;
		protected SourceObjectManager(DataSource dataSource) {
			DataSource = dataSource;
		}
		public DataSource DataSource { get; private set; }
		public SchedulerControl Scheduler {
			get { return scheduler; }
			set {
				if(scheduler == value)
					return;
				if(scheduler != null)
					locker.DoLockedAction(() => { ClearItems(); Items.IsBound = false; });
				scheduler = value;
				ProcessChangedProperties();
			}
		}
		public TMappings Mappings {
			get { return mappings; }
			set {
				mappings = value;
				ProcessChangedProperties();
			}
		}
		public ActualMappingCollection ActualMappings { get; protected set; }
		public bool IsReady { get { return Scheduler != null && ActualMappings != null && EnumerableSource != null; } }
		internal SchedulerLocker Locker { get { return locker; } }
		protected abstract string IdMappingName { get; }
		protected abstract object OriginalSource { get; }
		protected abstract TCollection Items { get; }
		protected DataTable DataTable { get; private set; }
		protected IEnumerable EnumerableSource { get; private set; }
		protected bool ManualUpdate { get; private set; }
		protected Type SourceObjectType { get; private set; }
		public void NotifySourceChanged() {
			UnsubscribeSource();
			object source = OriginalSource;
			DataView view = source as DataView;
			// A DataView is used as it is, and a bare DataTable is read through its DefaultView.
			// In both cases EnumerableSource yields DataRowView objects and DataTable is set.
			DataTable = view != null ? view.Table : source as DataTable;
			if(DataTable != null && view == null)
				view = DataTable.DefaultView;
			EnumerableSource = view ?? source as IEnumerable;
			SubscribeSource();
			ProcessChangedProperties();
		}
		public void LoadObjects() {
			if(Scheduler == null)
				return;
			locker.DoLockedAction(() => {
				BeforeLoadObjects();
				Items.BeginUpdate();
				try {
					ClearItems();
					if(IsReady) {
						int index = 0;
						foreach(object sourceObject in EnumerableSource)
							LoadObjectCore(sourceObject, Math.Min(index++, Items.Count), false);
					}
					// When not ready (no mappings or no source), the collection is left empty and
					// marked unbound.
					Items.IsBound = IsReady;
				} finally {
					// EndUpdate sits in finally, so a source object that fails to load cannot
					// leave the collection stuck in update mode.
					Items.EndUpdate();
				}
				AfterLoadObjects();
			});
		}
		public virtual TItem LoadNewItem(object sourceObject) {
			TItem item = CreateObjectItemCore();
			ActualMappings.FillPersistentObject(item, sourceObject);
			return item;
		}
		public TItem CreateObjectItemCore() {
			return CreateObjectItem();
		}
		protected void LoadObject(object sourceObject, int index) {
			if(!IsReady)
				return;
			// The index is clamped to 0..Count. For example, an index of 9 in a collection of 4
			// inserts at position 4.
			locker.DoLockedActionIfNotLocked(() => LoadObjectCore(sourceObject, Math.Max(0, Math.Min(index, Items.Count)), false));
		}
		protected void RemoveObject(int index) {
			if(!IsReady || index < 0 || index >= Items.Count)
				return;
			locker.DoLockedActionIfNotLocked(() => {
				TItem item = Items[index];
				Items.RemoveAt(index);
				// Removed items are disposed here, and ClearItems and ReplaceObject do the same
				// for the items they drop.
				item.Dispose();
			});
		}
		void ReplaceObject(object sourceObject, int index) {
			if(!IsReady || index < 0 || index >= Items.Count)
				return;
			locker.DoLockedActionIfNotLocked(() => {
				TItem old = Items[index];
				LoadObjectCore(sourceObject, index, true);
				// The old item is disposed only when the slot really holds a different instance
				// after the load.
				if(!object.ReferenceEquals(old, Items[index]))
					old.Dispose();
			});
		}
		protected virtual void LoadObjectCore(object sourceObject, int index, bool replace) {
			TItem item = LoadNewItem(sourceObject);
			item.ActualMappings = ActualMappings;
			item.SourceObject = sourceObject;
			if(replace)
				Items[index] = item;
			else
				Items.Insert(index, item);
		}
		protected virtual void ClearItems() {
			// Copies the items first so they can be disposed after the collection has been
			// emptied.
			TItem[] items = new TItem[Items.Count];
			Items.CopyTo(items, 0);
			Items.Clear();
			foreach(TItem item in items)
				item.Dispose();
		}
		protected virtual void BeforeLoadObjects() {
		}
		protected virtual void AfterLoadObjects() {
		}
		protected virtual void ProcessChangedProperties() {
			SourceObjectType = GetSourceObjectType();
			// Cleared first, so it stays null, and IsReady stays false, whenever there is no
			// scheduler or mappings, or the required mappings fail their check.
			ActualMappings = null;
			if(Scheduler != null && Mappings != null && Mappings.CheckRequiredMappings())
				CreateActualMappings();
		}
		protected abstract void CreateActualMappings();
		protected abstract MappingBase CreateMappingCore(string name);
		protected abstract TItem CreateObjectItem();
		protected void AddMapping(ActualMappingCollection mappings, string name, Mapping mapping) {
			AddMapping(mappings, name, name, mapping);
		}
		protected void AddMapping(ActualMappingCollection mappings, string name, string propertyName, Mapping mapping) {
			MappingBase result = CreateMappingCore(name);
			// A name that CreateMappingCore rejects, a null mapping, or a mapping with an empty
			// field name is skipped without error.
			if(result == null || mapping == null || string.IsNullOrEmpty(mapping.FieldName))
				return;
			result.Name = name;
			result.Member = mapping.FieldName;
			if(mapping.Converter != null)
				result.Converter = new SchedulerMappingConverterWrapper(mapping.Converter, Scheduler);
			result.ConversionBehavior = mapping.ConversionBehavior;
			// Registered under propertyName. The three-argument overload uses the mapping name for
			// both.
			mappings.AddByPropertyName(propertyName, result);
		}
		internal void AddItemToSource(TItem item, int index) {
			if(!IsReady)
				return;
			locker.DoLockedAction(() => {
				// An item with no source object gets a new one. That is a DataRowView over a fresh
				// row for tables, or an instance of SourceObjectType otherwise. If neither can be
				// made, the item is not added to the source.
				object sourceObject = item.SourceObject ?? CreateDefaultSourceObject();
				if(sourceObject == null)
					return;
				// The object is filled from the item before it is inserted, so the source receives
				// a complete object.
				ActualMappings.FillDataObject(sourceObject, item);
				item.ActualMappings = ActualMappings;
				item.SourceObject = sourceObject;
				InsertSourceObject(sourceObject, index);
			});
		}
		internal void RemoveItemFromSource(TItem item) {
			if(!IsReady || item.SourceObject == null)
				return;
			locker.DoLockedAction(() => {
				// A table-backed item's row is removed from the DataTable. For other sources, only
				// an IList can drop the object. In every case the item is disposed.
				if(DataTable != null)
					DataTable.Rows.Remove(((DataRowView)item.SourceObject).Row);
				else {
					IList list = EnumerableSource as IList;
					if(list != null)
						list.Remove(item.SourceObject);
				}
				item.Dispose();
			});
		}
		internal void WriteItemProperty(TItem item, string propertyName) {
			// The item's NotificationLocker stops a second write for the same item from starting
			// while one is already running.
			if(!IsReady || item.SourceObject == null || item.NotificationLocker.IsLocked)
				return;
			MappingBase mapping = ActualMappings.GetByPropertyName(propertyName);
			if(mapping == null)
				return;
			item.NotificationLocker.DoLockedAction(() => {
				DataRowView rowView = item.SourceObject as DataRowView;
				if(rowView != null)
					rowView[mapping.Member] = mapping.GetValue(item) ?? DBNull.Value;
				else
					ReflectionUtils.SetPropertyValue(item.SourceObject, mapping.Member, mapping.GetValue(item));
			});
		}
		internal void InsertSourceObject(object sourceObject, int index) {
			if(DataTable != null) {
				DataTable.Rows.InsertAt(((DataRowView)sourceObject).Row, index);
				return;
			}
			IList list = EnumerableSource as IList;
			if(list != null)
				list.Insert(Math.Min(index, list.Count), sourceObject);
		}
		object CreateDefaultSourceObject() {
			if(DataTable != null)
				return ReflectionUtils.CreateInstance(typeof(DataRowView), DataTable.DefaultView, DataTable.NewRow());
			return SourceObjectType == null ? null : ReflectionUtils.CreateInstance(SourceObjectType);
		}
		Type GetSourceObjectType() {
			if(DataTable != null)
				return typeof(DataRowView);
			if(EnumerableSource == null)
				return null;
			// Uses the element type of an IEnumerable<T> interface when there is one. Otherwise it
			// uses the type of the first non-null element, and null for an empty or all-null
			// source.
			Type type = EnumerableSource.GetType();
			foreach(Type itf in type.GetInterfaces())
				if(itf.IsGenericType && itf.GetGenericTypeDefinition() == typeof(System.Collections.Generic.IEnumerable<>))
					return itf.GetGenericArguments()[0];
			foreach(object item in EnumerableSource)
				if(item != null)
					return item.GetType();
			return null;
		}
		void SubscribeSource() {
			subscribedSource = EnumerableSource;
			INotifyCollectionChanged notify = subscribedSource as INotifyCollectionChanged;
			IBindingList bindingList = subscribedSource as IBindingList;
			// INotifyCollectionChanged wins when a source implements both. UnsubscribeSource
			// checks in the same order, so the handler that was attached is the one removed.
			if(notify != null)
				notify.CollectionChanged += OnSourceCollectionChanged;
			else if(bindingList != null)
				bindingList.ListChanged += OnSourceListChanged;
			// True when a source exists but raises neither kind of change event, as with a plain
			// array.
			ManualUpdate = subscribedSource != null && notify == null && bindingList == null;
		}
		void UnsubscribeSource() {
			INotifyCollectionChanged notify = subscribedSource as INotifyCollectionChanged;
			IBindingList bindingList = subscribedSource as IBindingList;
			if(notify != null)
				notify.CollectionChanged -= OnSourceCollectionChanged;
			else if(bindingList != null)
				bindingList.ListChanged -= OnSourceListChanged;
			subscribedSource = null;
		}
		void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			if(locker.IsLocked || !IsReady)
				return;
			switch(e.Action) {
				case NotifyCollectionChangedAction.Add:
					// A negative start index means the position is unknown, so the new items go at
					// the end. Each following item takes the next index.
					int index = e.NewStartingIndex < 0 ? Items.Count : e.NewStartingIndex;
					foreach(object sourceObject in e.NewItems)
						LoadObject(sourceObject, index++);
					break;
				case NotifyCollectionChangedAction.Remove:
					for(int i = 0; i < e.OldItems.Count; i++)
						RemoveObject(e.OldStartingIndex < 0 ? FindItemIndex(e.OldItems[i]) : e.OldStartingIndex);
					break;
				case NotifyCollectionChangedAction.Replace:
					for(int i = 0; i < e.NewItems.Count; i++)
						ReplaceObject(e.NewItems[i], e.NewStartingIndex + i);
					break;
				default:
					// Move, Reset and any other action reload every item.
					ReloadObjects();
					break;
			}
		}
		void OnSourceListChanged(object sender, ListChangedEventArgs e) {
			if(locker.IsLocked || !IsReady)
				return;
			IList list = (IList)sender;
			switch(e.ListChangedType) {
				case ListChangedType.ItemAdded:
					LoadObject(list[e.NewIndex], e.NewIndex);
					break;
				case ListChangedType.ItemDeleted:
					// For a deleted item, IBindingList reports the removed position in NewIndex.
					RemoveObject(e.NewIndex);
					break;
				case ListChangedType.ItemChanged:
					// A change to a single property (one with a descriptor) is ignored here. Only
					// whole-item changes rebuild the item.
					if(e.PropertyDescriptor == null)
						ReplaceObject(list[e.NewIndex], e.NewIndex);
					break;
				case ListChangedType.ItemMoved:
					// A move is mirrored in the items collection without a reload.
					Items.Move(e.OldIndex, e.NewIndex);
					break;
				case ListChangedType.PropertyDescriptorAdded:
				case ListChangedType.PropertyDescriptorDeleted:
				case ListChangedType.PropertyDescriptorChanged:
					// The schema changed, so the source type and mappings are rebuilt before
					// reloading.
					ProcessChangedProperties();
					ReloadObjects();
					break;
				default:
					ReloadObjects();
					break;
			}
		}
		int FindItemIndex(object sourceObject) {
			for(int i = 0; i < Items.Count; i++)
				if(object.Equals(Items[i].SourceObject, sourceObject))
					return i;
			return -1;
		}
		void ReloadObjects() {
			LoadObjects();
			Scheduler.QueueOrRunApplyChanges(ChangeType);
		}
		SchedulerChangeType ChangeType {
			get {
				// The change type follows TItem. Any item type other than appointments, resources
				// or labels reports StorageStatusChanged.
				if(typeof(TItem) == typeof(AppointmentItem))
					return SchedulerChangeType.StorageAppointmentsChanged;
				if(typeof(TItem) == typeof(ResourceItem))
					return SchedulerChangeType.StorageResourcesChanged;
				if(typeof(TItem) == typeof(AppointmentLabelItem))
					return SchedulerChangeType.StorageLabelsChanged;
				return SchedulerChangeType.StorageStatusChanged;
			}
		}
	}
}
