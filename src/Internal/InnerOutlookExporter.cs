/*
 * Outlook export synchronizer bound to a SchedulerControl. The constructor joins it to the
 * scheduler through OutlookExchangeHelper, passing getters for the two synchronization events, so
 * the event fields are read when each getter runs. Each appointment's link to its Outlook item is
 * stored in the custom field named by ForeignIdFieldName. CreateExchangeManager supplies the
 * export manager used for the exchange.
 */
using System;

using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Outlook;
using DevExpress.Xpf.Scheduling.OutlookExchange;
using DevExpress.XtraScheduler.Outlook.Interop;
using DevExpress.XtraScheduler.Outlook.Native;

namespace DevExpress.Xpf.Scheduling.Internal {
	[CLSCompliant(false)]
	public class InnerOutlookExporter : OutlookExportSynchronizer {
		SchedulerControl scheduler;
		/// <summary>
		/// Outlook data is kept by default.
		/// </summary>
		bool keepOutlookData = true;
		public InnerOutlookExporter(SchedulerControl scheduler) {
			this.scheduler = scheduler;
			OutlookExchangeHelper.Join(this, scheduler, () => AppointmentItemSynchronizing, () => AppointmentItemSynchronized);
		}
		public event AppointmentItemSynchronizingEventHandler AppointmentItemSynchronizing;
		public event AppointmentItemSynchronizedEventHandler AppointmentItemSynchronized;
		public override bool KeepOutlookData { get { return keepOutlookData; } set { keepOutlookData = value; } }
		internal SchedulerControl Scheduler { get { return scheduler; } }
		protected internal override int CalculateSourceObjectCount() {
			return scheduler.AppointmentItems.Count;
		}
		protected override object GetAppointmentForeignIdCore(XtraScheduler.Appointment apt) {
			return apt.CustomFields[this.ForeignIdFieldName];
		}
		/// <summary>
		/// Does nothing if either item is null. For an exception in a series, the Outlook entry id
		/// is combined with the appointment's recurrence index before it is stored.
		/// </summary>
		protected internal override void SetAppointmentForeignId(XtraScheduler.Appointment apt, DevExpress.XtraScheduler.Outlook.Interop._AppointmentItem olApt) {
			if (olApt == null || apt == null)
				return;
			string eId = olApt.EntryID;
			if (apt.IsException)
				eId = OutlookUtils.GetRecurrenceEntryId(eId, apt.RecurrenceIndex);
			apt.CustomFields[this.ForeignIdFieldName] = eId;
		}
		/// <summary>
		/// Clears any earlier termination before running the synchronization.
		/// </summary>
		public override void Synchronize() {
			ResetTermination();
			SynchronizeCore();
		}
		protected internal override OutlookExchangeManager CreateExchangeManager() {
			return new OutlookExportSynchronizeManager(this);
		}
	}
}
