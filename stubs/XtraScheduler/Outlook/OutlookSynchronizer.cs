// Stand-in for the scheduling core's mail-client synchronizer base and its events (the client's calendar is an in-memory folder here).
using System;
using System.Collections;
using System.ComponentModel;
using DevExpress.XtraScheduler.Outlook.Interop;
using DevExpress.XtraScheduler.Outlook.Native;

namespace DevExpress.XtraScheduler.Outlook {
	public enum SynchronizeOperation { Create, Replace, Delete }
	public delegate void AppointmentSynchronizingEventHandler(object sender, AppointmentSynchronizingEventArgs e);
	public delegate void AppointmentSynchronizedEventHandler(object sender, AppointmentSynchronizedEventArgs e);
	public class AppointmentSynchronizedEventArgs : EventArgs {
		public AppointmentSynchronizedEventArgs(Appointment appointment) {
			Appointment = appointment;
		}
		public Appointment Appointment { get; private set; }
	}
	public class AppointmentSynchronizingEventArgs : CancelEventArgs {
		public AppointmentSynchronizingEventArgs(Appointment appointment, SynchronizeOperation operation) {
			Appointment = appointment;
			Operation = operation;
		}
		public Appointment Appointment { get; private set; }
		public SynchronizeOperation Operation { get; private set; }
	}
	public abstract class OutlookSynchronizer {
		IList appointments = new AppointmentBaseCollection();
		bool terminated;
		public IList Appointments { get { return appointments; } set { appointments = value; } }
		public OutlookCalendarFolder CalendarFolder { get { return OutlookCalendarFolder.Default; } }
		/// <summary>
		/// The name is fixed here and cannot be set, unlike the scheduling core's synchronizer,
		/// whose ForeignIdFieldName is a settable property naming the custom field that holds the
		/// mail client's entry id.
		/// </summary>
		public string ForeignIdFieldName { get { return "OutlookEntryID"; } }
		internal bool IsTerminated { get { return terminated; } }
		public event AppointmentSynchronizingEventHandler AppointmentSynchronizing;
		public event AppointmentSynchronizedEventHandler AppointmentSynchronized;
		public abstract void Synchronize();
		protected void ResetTermination() {
			terminated = false;
		}
		protected void SynchronizeCore() {
			CreateExchangeManager().Synchronize();
		}
		internal string GetAppointmentForeignId(Appointment apt) {
			object id = GetAppointmentForeignIdCore(apt);
			return id == null ? null : Convert.ToString(id);
		}
		protected abstract object GetAppointmentForeignIdCore(Appointment apt);
		protected internal abstract void SetAppointmentForeignId(Appointment apt, _AppointmentItem olApt);
		protected internal abstract OutlookExchangeManager CreateExchangeManager();
		internal bool RaiseSynchronizing(Appointment apt, SynchronizeOperation operation) {
			if(terminated)
				return false;
			AppointmentSynchronizingEventArgs args = new AppointmentSynchronizingEventArgs(apt, operation);
			if(AppointmentSynchronizing != null)
				AppointmentSynchronizing(this, args);
			return !args.Cancel && !terminated;
		}
		internal void RaiseSynchronized(Appointment apt) {
			if(AppointmentSynchronized != null)
				AppointmentSynchronized(this, new AppointmentSynchronizedEventArgs(apt));
		}
	}
}
