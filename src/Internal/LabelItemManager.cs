/*
 * Keeps the scheduler in step with its appointment label items: once the base handler has run, a
 * change to the label collection or to any label's property queues a StorageLabelsChanged apply on
 * the owning scheduler.
 */
namespace DevExpress.Xpf.Scheduling.Internal {
	class LabelItemManager : ItemManager<AppointmentLabelItem, AppointmentLabelMappings, AppointmentLabelItemCollection, LabelSourceObjectManager> {
		public LabelItemManager(SchedulerControl scheduler) : base(scheduler) { }
		public override ItemType ItemType { get { return ItemType.LabelItem; } }
		protected override void OnItemsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
			base.OnItemsCollectionChanged(sender, e);
			// Collection changes made while the collection is in batch mode queue nothing here,
			// but item property changes are queued in every case.
			if(!Items.IsBatchMode)
				Scheduler.QueueApplyChanges(SchedulerChangeType.StorageLabelsChanged);
		}
		protected override void OnItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			base.OnItemPropertyChanged(sender, e);
			Scheduler.QueueApplyChanges(SchedulerChangeType.StorageLabelsChanged);
		}
	}
}
