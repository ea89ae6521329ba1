/*
 * Cancelable event arguments for the AppointmentItemSynchronizing event. They add a
 * SynchronizeOperation that handlers can read and change, and they can be created with or without
 * an appointment item.
 */
using DevExpress.Utils;

namespace DevExpress.Xpf.Scheduling.OutlookExchange {
	#region AppointmentItemSynchronizingEventArgs class
	public class AppointmentItemSynchronizingEventArgs : AppointmentItemCancelEventArgs {
		SynchronizeOperation operation;
		public AppointmentItemSynchronizingEventArgs() : base() {
		}
		public AppointmentItemSynchronizingEventArgs(AppointmentItem apt) : base(apt) {
		}
		public SynchronizeOperation Operation {
			get { return operation; }
			set { operation = value; }
		}
	}
	#endregion
}
