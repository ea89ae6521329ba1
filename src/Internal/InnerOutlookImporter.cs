/*
 * Outlook import synchronizer bound to a SchedulerControl, set up like the exporter. It joins the
 * scheduler through OutlookExchangeHelper with getters for its two events, and it stores Outlook
 * entry ids in the custom field named by ForeignIdFieldName. Scheduler appointments that the
 * import needs to create come from the factory set in the constructor, and CreateExchangeManager
 * supplies the import manager.
 */
using System;

using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Outlook;
using DevExpress.Xpf.Scheduling.OutlookExchange;
using DevExpress.XtraScheduler.Outlook.Interop;
using DevExpress.XtraScheduler.Outlook.Native;

namespace DevExpress.Xpf.Scheduling.Internal {
	[CLSCompliant(false)]
	public class InnerOutlookImporter : OutlookImportSynchronizer {
		SchedulerControl scheduler;
		/// <summary>
		/// Scheduler data is kept by default.
		/// </summary>
		bool keepSchedulerData = true;
		public InnerOutlookImporter(SchedulerControl scheduler) {
			this.scheduler = scheduler;
			OutlookExchangeHelper.Join(this, scheduler, () => AppointmentItemSynchronizing, () => AppointmentItemSynchronized);
			// Each call creates a new appointment item for this scheduler through
			// SchedulerAppointmentCrudHelper.
			AppointmentFactory = () => SchedulerAppointmentCrudHelper.CreateNewAppointmentItem(scheduler);
		}
		public event AppointmentItemSynchronizingEventHandler AppointmentItemSynchronizing;
		public event AppointmentItemSynchronizedEventHandler AppointmentItemSynchronized;
		public override bool KeepSchedulerData { get { return keepSchedulerData; } set { keepSchedulerData = value; } }
		internal SchedulerControl Scheduler { get { return scheduler; } }
		public override void Synchronize() {
			ResetTermination();
			SynchronizeCore();
		}
		protected override object GetAppointmentForeignIdCore(Appointment apt) {
			return apt.CustomFields[this.ForeignIdFieldName];
		}
		/// <summary>
		/// Does nothing if either item is null. For an exception in a series, the Outlook entry id
		/// is combined with the appointment's recurrence index before it is stored.
		/// </summary>
		protected internal override void SetAppointmentForeignId(Appointment apt, _AppointmentItem olApt) {
			if (olApt == null || apt == null)
				return;
			string eId = olApt.EntryID;
			if (apt.IsException)
				eId = OutlookUtils.GetRecurrenceEntryId(eId, apt.RecurrenceIndex);
			apt.CustomFields[this.ForeignIdFieldName] = eId;
		}
		protected internal override OutlookExchangeManager CreateExchangeManager() {
			return new OutlookImportSynchronizeManager(this);
		}
	}
}
