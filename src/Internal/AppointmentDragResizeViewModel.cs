/*
 * Holds a pending drag or resize of one appointment: start, end, all-day flag and resource, with
 * the appointment itself left untouched until the end. A setter that changes a value marks the
 * edited copy stale. CalculateEditedAppointment rebuilds the copy only when it is stale and
 * records whether it is valid and free of conflicts. GetChangedAppointment then applies the copy
 * or returns the original. A copy or an external drop adds a new appointment instead of changing
 * the source.
 */
using System;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Internal {
	public class AppointmentDragResizeViewModel : AppointmentEditViewModelBase {
		readonly ResourceItem sourceResource;
		DateTime start;
		DateTime end;
		bool allDay;
		ResourceItem resource;
		bool copyAppointment;
		bool isExternalDragDrop;
		bool isCalculated;
		AppointmentItem editedAppointment;
		internal AppointmentDragResizeViewModel(AppointmentItem appointment, SchedulerControl scheduler)
			: base(appointment, scheduler) {
			start = appointment.Start;
			end = appointment.End;
			allDay = appointment.AllDay;
			// The resource the appointment started on, looked up by id in the active view. It
			// stays fixed, so later checks can tell whether the resource moved.
			sourceResource = ((IViewBase)scheduler.ActiveView).GetResourceById(appointment.ResourceId);
			resource = sourceResource;
		}
		public DateTime Start { get { return start; } internal set { Change(ref start, value); } }
		public DateTime End { get { return end; } internal set { Change(ref end, value); } }
		public bool AllDay { get { return allDay; } internal set { Change(ref allDay, value); } }
		public ResourceItem Resource { get { return resource; } internal set { Change(ref resource, value); } }
		public ResourceItem SourceResource { get { return sourceResource; } }
		public bool CopyAppointment { get { return copyAppointment; } internal set { Change(ref copyAppointment, value); } }
		public bool IsExternalDragDrop { get { return isExternalDragDrop; } internal set { Change(ref isExternalDragDrop, value); } }
		public AppointmentItem EditedAppointment { get { return editedAppointment; } }
		public AppointmentType EditedAppointmentType { get { return editedAppointment != null ? editedAppointment.Type : Appointment.Type; } }
		public bool HasConflicts { get; private set; }
		public bool CanEditedAppointmentApply { get; private set; }
		bool IsCopy { get { return copyAppointment || isExternalDragDrop; } }
		/// <summary>
		/// Equal values keep the cached result, so repeated identical updates during a drag cause
		/// no recalculation.
		/// </summary>
		void Change<T>(ref T field, T value) {
			if(Equals(field, value))
				return;
			field = value;
			isCalculated = false;
		}
		internal bool CheckChangeResource(ResourceItem newResource) {
			// Both the empty placeholder resource and the original resource count as no change.
			return newResource != ResourceItemEmpty.Resource && !Equals(sourceResource, newResource);
		}
		internal void CalculateEditedAppointment() {
			if(!isCalculated)
				ForceCalculateEditedAppointment();
		}
		internal void ForceCalculateEditedAppointment() {
			editedAppointment = CreateEditedAppointment(IsCopy);
			// End must not be before start, so a zero-length span passes this test; the scheduler
			// must also accept the interval.
			CanEditedAppointmentApply = end >= start && Scheduler.CheckValidSelectedInterval(editedAppointment.Interval.ToDateTimeRange());
			HasConflicts = !Scheduler.AppointmentOperationHelper.IsConflictResolved(editedAppointment, Appointment, IsCopy);
			isCalculated = true;
		}
		internal AppointmentItem GetChangedAppointment() {
			CalculateEditedAppointment();
			// An invalid or conflicting edit returns the untouched original, so callers need no
			// separate failure check.
			if(!CanEditedAppointmentApply || HasConflicts)
				return Appointment;
			return ApplyChanges(IsCopy);
		}
		protected override void ApplyProperties(AppointmentItem target) {
			target.Start = start;
			target.End = end;
			target.AllDay = allDay;
			// The resource id is written only for a real change, so a placeholder or unchanged
			// resource keeps the target's own id.
			if(resource != null && CheckChangeResource(resource))
				target.ResourceId = resource.Id;
		}
	}
}
