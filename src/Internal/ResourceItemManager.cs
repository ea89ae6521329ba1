/*
 * Handles resource item changes for the scheduler. After the base handling, collection changes
 * refresh resources in the active view and queue a StorageResourcesChanged update, and item
 * property changes do the same under the rules noted below.
 */
using DevExpress.Xpf.Scheduling.Internal;
using System.ComponentModel;

namespace DevExpress.Xpf.Scheduling.Internal {
    class ResourceItemManager : ItemManager<ResourceItem, ResourceMappings, ResourceItemCollection, ResourceSourceObjectManager> {
        public ResourceItemManager(SchedulerControl scheduler)
            : base(scheduler) {
        }
        public override ItemType ItemType { get { return ItemType.ResourceItem; } }
        protected override void OnItemsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
            base.OnItemsCollectionChanged(sender, e);
            // While Items is in batch mode, or when there is no active view, a collection change
            // triggers neither the view update nor the queued change.
            if(Scheduler.ActiveView != null && !Items.IsBatchMode) {
                Scheduler.ActiveView.Update(UpdateActions.UpdateResources);
                Scheduler.QueueApplyChanges(SchedulerChangeType.StorageResourcesChanged);
            }
        }
        protected override void OnItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            base.OnItemPropertyChanged(sender, e);
            // Only Visible changes refresh the view, when one is active, but every property change
            // queues a storage update.
            if (e.PropertyName == "Visible" && Scheduler.ActiveView != null)
                Scheduler.ActiveView.Update(UpdateActions.UpdateResources);
            Scheduler.QueueApplyChanges(SchedulerChangeType.StorageResourcesChanged);
        }
    }
}
