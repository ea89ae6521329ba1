/*
 * Presents the reminders of an IAppointmentReminders source as an observable list of ReminderItem
 * wrappers and keeps both lists in step by index. Edits made to this collection are replayed on
 * the source's Reminders list, and changes reported by the source's PreviewCollectionChanged event
 * are applied here. Both directions run through NotificationLocker.DoLockedActionIfNotLocked, so a
 * change made while the locker is held is not replayed back to where it came from. Assigning a
 * different source unsubscribes from the old one and clears this list without touching the old
 * source. It then subscribes to the new source and rebuilds from its reminders.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using DevExpress.Utils;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
namespace DevExpress.Xpf.Scheduling {
	public class ReminderItemCollection : ObservableCollection<ReminderItem> {
		IAppointmentReminders appointmentReminders;
		SchedulerLocker notificationLocker;
		internal ReminderItemCollection() {
		}
		internal IAppointmentReminders InnerAppointmentReminders {
			get {
				return appointmentReminders;
			}
			set {
				// Reassigning the same source does nothing.
				bool shouldUpdate = value != appointmentReminders;
				if(shouldUpdate)
					OnSourceChanging();
				appointmentReminders = value;
				if(shouldUpdate)
					OnSourceChanged();
			}
		}
		internal SchedulerLocker NotificationLocker {
			get {
				// Created on first use.
				if(notificationLocker == null)
					notificationLocker = new SchedulerLocker();
				return notificationLocker;
			}
		}
		protected override void ClearItems() {
			// Each override applies the change here first and then repeats it at the same index on
			// the source, so the two lists must already match in order.
			base.ClearItems();
			NotificationLocker.DoLockedActionIfNotLocked(() => {
				appointmentReminders.Reminders.Clear();
			});
		}
		protected override void InsertItem(int index, ReminderItem item) {
			base.InsertItem(index, item);
			NotificationLocker.DoLockedActionIfNotLocked(() => {
				appointmentReminders.Reminders.Insert(index, item.Reminder);
			});
		}
		protected override void MoveItem(int oldIndex, int newIndex) {
			base.MoveItem(oldIndex, newIndex);
			NotificationLocker.DoLockedActionIfNotLocked(() => {
				Reminder item = appointmentReminders.Reminders[oldIndex];
				InnerAppointmentReminders.Reminders.RemoveAt(oldIndex);
				InnerAppointmentReminders.Reminders.Insert(newIndex, item);
			});
		}
		protected override void RemoveItem(int index) {
			base.RemoveItem(index);
			NotificationLocker.DoLockedActionIfNotLocked(() => {
				appointmentReminders.Reminders.RemoveAt(index);
			});
		}
		protected override void SetItem(int index, ReminderItem item) {
			base.SetItem(index, item);
			NotificationLocker.DoLockedActionIfNotLocked(() => {
				appointmentReminders.Reminders.SetItemValue(index, item.Reminder);
			});
		}
		[System.Diagnostics.Conditional("DebugTest")]
		void CheckConsistency() {
			IAppointmentReminders res = InnerAppointmentReminders;
		}
		protected virtual void OnSourceChanging() {
			UnsubscribeSourceCollectionChanged();
			// The clear runs under the locker, so the old source keeps its reminders.
			NotificationLocker.DoLockedActionIfNotLocked(() => { this.Clear(); });
		}
		protected virtual void SubscribeSourceCollectionChanged() {
			if(InnerAppointmentReminders == null)
				return;
			InnerAppointmentReminders.PreviewCollectionChanged += OnSourceCollectionChanged;
		}
		protected virtual void UnsubscribeSourceCollectionChanged() {
			if(InnerAppointmentReminders == null)
				return;
			InnerAppointmentReminders.PreviewCollectionChanged -= OnSourceCollectionChanged;
		}
		protected virtual void UnsubscribeSourceListChanged(ListChangedEventHandler handler) {
			IBindingList source = InnerAppointmentReminders as IBindingList;
			if(source != null)
				source.ListChanged -= handler;
		}
		protected virtual void SubscribeSourceListChanged(ListChangedEventHandler handler) {
			IBindingList source = InnerAppointmentReminders as IBindingList;
			if(source != null)
				source.ListChanged += handler;
		}
		protected virtual void OnSourceChanged() {
			SubscribeSourceCollectionChanged();
			OnReset();
		}
		protected virtual void OnReset() {
			// Rebuilds from scratch; with no source, the collection is left empty.
			NotificationLocker.DoLockedActionIfNotLocked(() => {
				this.Clear();
				if(InnerAppointmentReminders == null)
					return;
				foreach(Reminder a in InnerAppointmentReminders.Reminders)
					this.Add(CreateItem(a));
			});
		}
		protected virtual void OnRemove(int p, System.Collections.IList list) {
			NotificationLocker.DoLockedActionIfNotLocked(() => {
				if(InnerAppointmentReminders == null)
					return;
				// An out-of-range position falls back to 0. For adds, a position equal to Count is
				// kept, so the items are appended.
				int index = (p >= 0 && p < this.Count) ? p : 0;
				foreach(object a in list)
					this.RemoveAt(index++);
			});
		}
		protected virtual void OnAdd(int p, System.Collections.IList list) {
			NotificationLocker.DoLockedActionIfNotLocked(() => {
				if(InnerAppointmentReminders == null)
					return;
				int index = (p >= 0 && p <= this.Count) ? p : 0;
				foreach(Reminder a in list)
					this.Insert(index++, CreateItem(a));
			});
		}
		void OnSourceCollectionChanged(object sender, CollectionChangedEventArgs<Reminder> e) {
			int index = 0;
			switch(e.Action) {
				case CollectionChangedAction.Add:
					// The element's position in the source gives the insert position here. If it
					// is not found, or a removed element has no wrapper here, the whole list is
					// rebuilt instead.
					index = appointmentReminders.Reminders.IndexOf(e.Element);
					if(index < 0) {
						OnReset();
						break;
					}
					OnAdd(index, new List<Reminder> { e.Element });
					break;
				case CollectionChangedAction.Remove:
					// Wrappers are matched by reference to their Reminder.
					index = this.FindIndex(x => object.ReferenceEquals(x.Reminder, e.Element));
					if(index < 0) {
						OnReset();
						break;
					}
					OnRemove(index, new List<Reminder> { e.Element });
					break;
				default:
					// Any other action rebuilds the whole list.
					OnReset();
					break;
			}
		}
		ReminderItem CreateItem(Reminder reminder) {
			return ReminderItem.Create(reminder);
		}
	}
}
