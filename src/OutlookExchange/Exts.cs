/*
 * Links an Outlook synchronizer to a SchedulerControl. Join points the synchronizer at the
 * control's appointment items. It then relays the synchronizer's synchronizing and synchronized
 * events as scheduler args.
 */
using System;

namespace DevExpress.Xpf.Scheduling.OutlookExchange {
	public delegate void AppointmentItemSynchronizedEventHandler(object sender, AppointmentItemSynchronizedEventArgs e);
	public delegate void AppointmentItemSynchronizingEventHandler(object sender, AppointmentItemSynchronizingEventArgs e);
	public enum SynchronizeOperation { Create, Replace, Delete }
	static class OutlookExchangeHelper {
		/// <summary>
		/// Handlers come through Func calls made when each event fires, so a handler attached after
		/// Join still runs.
		/// </summary>
		internal static void Join(XtraScheduler.Outlook.OutlookSynchronizer synchronizer, SchedulerControl scheduler, Func<AppointmentItemSynchronizingEventHandler> synchronizing, Func<AppointmentItemSynchronizedEventHandler> synchronized) {
			synchronizer.Appointments = scheduler.AppointmentItems;
			synchronizer.AppointmentSynchronizing += (s, e) => {
				// The Operation cast goes by number, so the source values must line up with Create
				// = 0, Replace = 1, Delete = 2; Cancel is copied back onto e afterwards.
				var args = new AppointmentItemSynchronizingEventArgs((AppointmentItem)e.Appointment) { Operation = (SynchronizeOperation)e.Operation };
				if (synchronizing() != null)
					synchronizing()(s, args);
				e.Cancel = args.Cancel;
			};
			synchronizer.AppointmentSynchronized += (s, e) => {
				if (synchronized() != null)
					synchronized()(s, new AppointmentItemSynchronizedEventArgs((AppointmentItem)e.Appointment));
			};
		}
	}
}
