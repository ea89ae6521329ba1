/*
 * Event arguments for the AppointmentItemSynchronized event. They can be created with or without
 * an appointment item.
 */
using DevExpress.Utils;

namespace DevExpress.Xpf.Scheduling.OutlookExchange {
	#region AppointmentItemSynchronizedEventArgs class
	public class AppointmentItemSynchronizedEventArgs : AppointmentItemEventArgs {
		public AppointmentItemSynchronizedEventArgs() : base() {
		}
		public AppointmentItemSynchronizedEventArgs(AppointmentItem apt) : base(apt) {
		}
	}
	#endregion
}
