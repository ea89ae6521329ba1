/*
 * Base for view models that edit an appointment. Derived classes supply ApplyProperties, which
 * writes their values onto a target. The base applies those values to a fresh copy for previews
 * and conflict checks. ApplyChanges applies them either to a new copy that it adds, or to the
 * original, which is added to the scheduler if it was not stored yet.
 */
using DevExpress.Mvvm;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Internal {
	public abstract class AppointmentEditViewModelBase : BindableBase {
		readonly AppointmentItem appointment;
		readonly SchedulerControl scheduler;
		protected AppointmentEditViewModelBase(AppointmentItem appointment, SchedulerControl scheduler) {
			this.appointment = appointment;
			this.scheduler = scheduler;
		}
		public AppointmentItem Appointment { get { return appointment; } }
		internal SchedulerControl Scheduler { get { return scheduler; } }
		/// <summary>
		/// Only a normal appointment that the scheduler does not hold yet is new; occurrences and
		/// patterns never are.
		/// </summary>
		public bool IsNewAppointment { get { return appointment.Type == AppointmentType.Normal && !scheduler.AppointmentItems.Contains(appointment); } }
		protected abstract void ApplyProperties(AppointmentItem target);
		protected bool IsConflictResolved(bool copy) {
			AppointmentItem edited = CreateEditedAppointment(copy);
			return scheduler.AppointmentOperationHelper.IsConflictResolved(edited, appointment, copy);
		}
		protected AppointmentItem CreateEditedAppointment(bool copy) {
			AppointmentItem edited = appointment.Copy();
			edited.Type = GetEditedType(copy);
			ApplyProperties(edited);
			return edited;
		}
		/// <summary>
		/// Patterns and normal appointments keep their type in both branches; only occurrence types
		/// change.
		/// </summary>
		AppointmentType GetEditedType(bool copy) {
			AppointmentType type = appointment.Type;
			// A copy of an occurrence stands alone; an edited occurrence becomes an exception of its series.
			if(copy)
				return type == AppointmentType.Occurrence || type == AppointmentType.ChangedOccurrence ? AppointmentType.Normal : type;
			return type == AppointmentType.Occurrence ? AppointmentType.ChangedOccurrence : type;
		}
		protected AppointmentItem ApplyChanges(bool copy) {
			if(copy) {
				AppointmentItem result = CreateEditedAppointment(true);
				scheduler.AddAppointment(result);
				return result;
			}
			bool isNew = IsNewAppointment;
			// An edited occurrence becomes a changed occurrence before its values are written.
			appointment.Type = GetEditedType(false);
			ApplyProperties(appointment);
			if(isNew)
				scheduler.AddAppointment(appointment);
			return appointment;
		}
	}
}
