/*
 * Runs reminder checks for a scheduler on a dispatcher timer. The timer starts when the control
 * loads, except in design mode, and stops when it unloads. When AllowReminders is set, each check
 * passes the triggered reminders, the appointments and the client time to
 * TriggeredReminder.CheckReminders. The controller subscribes to each triggered reminder's
 * alert-time changes and to its owner's reminder list. When either changes, entries that are no
 * longer due are removed and their owners' Reminders are written back to the source.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;

namespace DevExpress.Xpf.Scheduling.Internal {
	class RemindersController {
		readonly SchedulerControl scheduler;
		readonly DispatcherTimer timer;
		/// <summary>
		/// Items whose events are subscribed. On each collection change this list is compared with
		/// TriggeredReminders, so every item is subscribed once and unsubscribed when it leaves.
		/// </summary>
		readonly List<TriggeredReminder> subscribed = new List<TriggeredReminder>();
		public RemindersController(SchedulerControl scheduler) {
			this.scheduler = scheduler;
			TriggeredReminders = new ObservableCollection<TriggeredReminder>();
			TriggeredReminders.CollectionChanged += OnTriggeredRemindersCollectionChanged;
			// The timer is bound to the scheduler's dispatcher, so ticks run on that dispatcher's
			// thread.
			timer = new DispatcherTimer(DispatcherPriority.Normal, scheduler.Dispatcher);
			timer.Interval = scheduler.RemindersCheckInterval;
			timer.Tick += OnTimerTick;
			scheduler.Loaded += OnSchedulerLoaded;
			scheduler.Unloaded += OnSchedulerUnloaded;
		}
		public ObservableCollection<TriggeredReminder> TriggeredReminders { get; private set; }
		public void SetTimerInterval(TimeSpan interval) {
			timer.Interval = interval;
		}
		void OnSchedulerLoaded(object sender, RoutedEventArgs e) {
			if(DesignerProperties.GetIsInDesignMode(scheduler))
				return;
			// Checks once straight away on load, so due reminders show without waiting a full
			// interval.
			CheckReminders();
			timer.Start();
		}
		void OnSchedulerUnloaded(object sender, RoutedEventArgs e) {
			timer.Stop();
		}
		void OnTimerTick(object sender, EventArgs e) {
			CheckReminders();
		}
		void CheckReminders() {
			if(scheduler.AllowReminders)
				TriggeredReminder.CheckReminders(TriggeredReminders, scheduler.AppointmentItems, scheduler.GetClientTime());
		}
		void OnTriggeredRemindersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			// Iterates a copy because subscribed is changed inside the loop.
			foreach(TriggeredReminder item in subscribed.ToArray()) {
				if(TriggeredReminders.Contains(item))
					continue;
				subscribed.Remove(item);
				item.Reminder.AlertTimeChanged -= OnReminderChanged;
				item.Owner.Reminders.CollectionChanged -= OnReminderChanged;
			}
			foreach(TriggeredReminder item in TriggeredReminders) {
				if(subscribed.Contains(item))
					continue;
				subscribed.Add(item);
				item.Reminder.AlertTimeChanged += OnReminderChanged;
				item.Owner.Reminders.CollectionChanged += OnReminderChanged;
			}
		}
		// A dismissed or snoozed reminder stops being due at once; it leaves the list and its new
		// state goes to the appointment's source object.
		void OnReminderChanged(object sender, EventArgs e) {
			DateTime now = scheduler.GetClientTime();
			// Walks backwards so that RemoveAt does not shift items that have not been visited
			// yet.
			for(int i = TriggeredReminders.Count - 1; i >= 0; i--) {
				TriggeredReminder item = TriggeredReminders[i];
				if(item.IsDue(now))
					continue;
				TriggeredReminders.RemoveAt(i);
				AppointmentSourceObjectManager manager = scheduler.AppointmentItemManager.SourceObjectManager;
				// When the appointment manager has no source object manager, the item is removed
				// but nothing is written back.
				if(manager != null)
					manager.WriteItemProperty(item.Owner, "Reminders");
			}
		}
	}
}
