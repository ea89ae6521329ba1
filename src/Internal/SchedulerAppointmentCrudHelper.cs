/*
 * Extension methods that add, remove and create scheduler appointments. An unbound
 * AppointmentItems collection is changed directly. A bound one is changed through the DataSource's
 * appointment source object manager, and does nothing when DataSource is not a DataSource
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DevExpress.Data;
using DevExpress.Xpf.Scheduling;
namespace DevExpress.Xpf.Scheduling.Internal
{
	static class SchedulerAppointmentCrudHelper {
		public static void AddAppointment(this SchedulerControl scheduler, AppointmentItem appointment) {
			InsertAppointment(scheduler, appointment, scheduler.AppointmentItems.Count);
		}
		/// <summary>
		/// index may equal Count, which means append; AddAppointment relies on this. Any value
		/// outside 0 to Count throws.
		/// </summary>
		public static void InsertAppointment(this SchedulerControl scheduler, AppointmentItem appointment, int index) {
			if(index < 0 || index > scheduler.AppointmentItems.Count)
				throw new ArgumentOutOfRangeException("index");
			if(!scheduler.AppointmentItems.IsBound) {
				scheduler.AppointmentItems.Insert(index, appointment);
				return;
			}
			DataSource schedulerDataSource = scheduler.DataSource as DataSource;
			if(schedulerDataSource == null)
				return;
			// A source object is assigned only when missing. It then serves as the cache key, or
			// the DataRow behind it when it is a DataRowView, before being inserted into the
			// source.
			if(appointment.SourceObject == null)
				schedulerDataSource.AppointmentSourceObjectManager.AssignSourceObject(appointment);
			appointment.ActualMappings = schedulerDataSource.AppointmentSourceObjectManager.ActualMappings;
			DataRowView row = appointment.SourceObject as DataRowView;
			scheduler.NewWindowAppointmentCache.Add(row != null ? row.Row : appointment.SourceObject, appointment);
			schedulerDataSource.AppointmentSourceObjectManager.InsertToSource(appointment.SourceObject, index);
		}
		/// <summary>
		/// BeforeAppointmentItemDelete handlers can cancel the delete. An occurrence, changed or
		/// not, is only marked as a deleted occurrence. A pattern has its exceptions removed before
		/// itself.
		/// </summary>
		public static void RemoveAppointment(this SchedulerControl scheduler, AppointmentItem appointment) {
			if(appointment == null)
				return;
			AppointmentItemCancelEventArgs e = new AppointmentItemCancelEventArgs(appointment);
			scheduler.RaiseBeforeAppointmentItemDelete(e);
			if(e.Cancel)
				return;
			if(appointment.Type == XtraScheduler.AppointmentType.Occurrence || appointment.Type == XtraScheduler.AppointmentType.ChangedOccurrence) {
				appointment.Type = XtraScheduler.AppointmentType.DeletedOccurrence;
				return;
			}
			if(appointment.Type == XtraScheduler.AppointmentType.Pattern)
				foreach(AppointmentItem exception in ((XtraScheduler.Appointment)appointment).GetExceptions())
					RemoveStoredAppointment(scheduler, exception);
			RemoveStoredAppointment(scheduler, appointment);
		}
		static void RemoveStoredAppointment(SchedulerControl scheduler, AppointmentItem appointment) {
			if(!scheduler.AppointmentItems.IsBound) {
				scheduler.AppointmentItems.Remove(appointment);
				return;
			}
			DataSource schedulerDataSource = scheduler.DataSource as DataSource;
			if(schedulerDataSource == null)
				return;
			// A bound appointment without a source object has nothing to remove, so it is skipped.
			if(appointment.SourceObject == null)
				return;
			schedulerDataSource.AppointmentSourceObjectManager.RemoveFromSource(appointment.SourceObject);
		}
		/// <summary>
		/// Bound schedulers get the new item from the source object manager. Otherwise, including a
		/// bound scheduler whose DataSource is not a DataSource, a plain AppointmentItem is
		/// returned.
		/// </summary>
		public static AppointmentItem CreateNewAppointmentItem(this SchedulerControl scheduler) {
			if(scheduler.AppointmentItems.IsBound) {
				DataSource schedulerDataSource = scheduler.DataSource as DataSource;
				if(schedulerDataSource != null)
					return schedulerDataSource.AppointmentSourceObjectManager.CreateObjectItemCore();
			}
			return new AppointmentItem();
		}
	}
}
