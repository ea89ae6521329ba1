/*
 * Keeps the scheduler's appointment collection in step with the bound data source and with the
 * occurrence cache. Collection and property changes go through the base manager's write-back and
 * then queue a storage-changed update on the scheduler. A changed pattern drops its cached
 * occurrences, and new exceptions are pulled into the collection.
 */
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Internal {
	class AppointmentItemManager : ItemManager<AppointmentItem, AppointmentMappings, AppointmentItemCollection, AppointmentSourceObjectManager> {
		readonly OccurrenceCache occurrenceCache = new OccurrenceCache();
		public AppointmentItemManager(SchedulerControl scheduler) : base(scheduler) {
			// The tree reads the same collection this manager fills, so it sees every item added
			// or removed.
			Tree = new AppointmentItemTree(Items);
		}
		public override ItemType ItemType { get { return ItemType.AppointmentItem; } }
		public OccurrenceCache OccurrenceCache { get { return occurrenceCache; } }
		public AppointmentItemTree Tree { get; private set; }
		protected override void OnItemsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
			base.OnItemsCollectionChanged(sender, e);
			// In batch mode a collection change queues no update.
			if(!Items.IsBatchMode)
				Scheduler.QueueApplyChanges(SchedulerChangeType.StorageAppointmentsChanged);
		}
		protected override void OnItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			// Occurrences are made anew from a changed pattern.
			AppointmentItem item = (AppointmentItem)sender;
			if(item.Type == AppointmentType.Pattern && item.RecurrenceInfo != null)
				OccurrenceCache.RemoveOccurrences(item.RecurrenceInfo.Id);
			// A changed or deleted occurrence joins the stored appointments.
			if(e.PropertyName == "Exceptions")
				foreach(AppointmentItem exception in ((Appointment)sender).GetExceptions())
					if(!Items.Contains(exception))
						Items.Add(exception);
			base.OnItemPropertyChanged(sender, e);
			Scheduler.QueueApplyChanges(SchedulerChangeType.StorageAppointmentsChanged);
		}
		protected override void AddToSource(AppointmentItem item, int index) {
			// While the lock is held, CanWriteBack in the base is false, so changes the insert
			// causes are not written back again.
			SourceObjectManager.Locker.DoLockedAction(() => {
				if(item.SourceObject == null)
					SourceObjectManager.AssignSourceObject(item);
				// If no source object can be assigned, the item exists only in the collection.
				if(item.SourceObject == null)
					return;
				item.ActualMappings = SourceObjectManager.ActualMappings;
				item.SourceObject = SourceObjectManager.InsertToSource(item.SourceObject, index);
			});
		}
		protected override void RemoveFromSource(AppointmentItem item) {
			if(item.SourceObject == null)
				return;
			SourceObjectManager.Locker.DoLockedAction(() => SourceObjectManager.RemoveFromSource(item.SourceObject));
			// The item is disposed after its source object is removed.
			item.Dispose();
		}
	}
}
