/*
 * Queues StorageStatusChanged on the scheduler after the base handler runs. This happens when the
 * status item collection changes outside batch mode, or when any status item's property changes.
 */
namespace DevExpress.Xpf.Scheduling.Internal {
	class StatusItemManager : ItemManager<AppointmentStatusItem, AppointmentStatusMappings, AppointmentStatusItemCollection, StatusSourceObjectManager> {
		public StatusItemManager(SchedulerControl scheduler) : base(scheduler) { }
		public override ItemType ItemType { get { return ItemType.StatusItem; } }
		protected override void OnItemsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
			base.OnItemsCollectionChanged(sender, e);
			// Collection changes made in batch mode are not queued from here, but property changes
			// always are.
			if(!Items.IsBatchMode)
				Scheduler.QueueApplyChanges(SchedulerChangeType.StorageStatusChanged);
		}
		protected override void OnItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			base.OnItemPropertyChanged(sender, e);
			Scheduler.QueueApplyChanges(SchedulerChangeType.StorageStatusChanged);
		}
	}
}
