/*
 * Decides whether an appointment operation may proceed and whether a moved or copied appointment
 * conflicts with others. Per-appointment checks AND a scheduler Allow flag with a test that the
 * appointment's interval passes the scheduler's selected-interval validation. They then raise the
 * matching CustomAllow event, whose handler can overwrite the result through Allow. List checks
 * stop at the first disallowed item. Conflict checks compute candidates, let a conflict event
 * handler edit that list, and then discard matches with the source itself, occurrences of the
 * source as a pattern, and, for moves, appointments being edited.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling.Internal {
	public class AppointmentItemOperationHelper {
		SchedulerControl scheduler;
		public AppointmentItemOperationHelper(SchedulerControl scheduler) {
			this.scheduler = scheduler;
		}
		/// <summary>
		/// Recurrence is reported unsupported only when the appointment collection is read-only and
		/// the mappings lack recurrence support; a writable collection counts as supported whatever
		/// the mappings say.
		/// </summary>
		public bool IsRecurrenceSupported {
			get {
				DataSource dataSource = scheduler.DataSource as DataSource;
				if (scheduler.AppointmentItems.IsReadOnly && !dataSource.AppointmentMappings.SupportsRecurrence)
					return false;
				return true;
			}
		}
		public bool CanResizeAppointment(AppointmentItem appointment) {
			return CanPerformOperation(appointment, scheduler.AllowAppointmentResize, (e) => scheduler.RaiseCustomAllowAppointmentResize(e));
		}
		public bool CanDragAppointment(AppointmentItem appointment) {
			return CanPerformOperation(appointment, scheduler.AllowAppointmentDrag, (e)=> scheduler.RaiseCustomAllowAppointmentDrag(e));
		}
		public bool CanDragAppointmentBetweenResources(AppointmentItem appointment) {
			return CanPerformOperation(appointment, scheduler.AllowAppointmentDragBetweenResources, (e) => scheduler.RaiseCustomAllowAppointmentDragBetweenResources(e));
		}
		/// <summary>
		/// Uses the scheduler's current selected interval as the proposed interval; allDay can only
		/// force AllDay on and never clears it.
		/// </summary>
		public bool CanCreateAppointment(bool allDay, bool isRecurrent) {
			if (scheduler == null)
				return false;
			TimeInterval interval = DateTimeRangeHelper.ToTimeInterval(scheduler.SelectedInterval);
			if (allDay)
				interval.AllDay = true;
			return CanCreateAppointment(interval, isRecurrent);
		}
		public bool CanCreateAppointment(TimeInterval interval, bool isRecurrent) {
			if (scheduler == null)
				return false;
			DataSource dataSource = scheduler.DataSource as DataSource;
			// Same rule as IsRecurrenceSupported, but only recurrent creation is refused here;
			// non-recurrent creation goes on to the limit and event checks.
			if (scheduler.AppointmentItems.IsReadOnly && !dataSource.AppointmentMappings.SupportsRecurrence) {
				if (isRecurrent)
					return false;
			}
			if (!FitIntoLimitInterval(interval))
				return false;
			// Unlike the per-appointment overloads, the flag is not ANDed with the limit check
			// here. The args start with AllowAppointmentCreate, and the event handler sets the
			// final value.
			if (!CanPerformOperation(scheduler.AllowAppointmentCreate,
				(e) => scheduler.RaiseCustomAllowAppointmentCreate(e),new NewAppointmentItemOperationEventArgs(isRecurrent) { Allow = scheduler.AllowAppointmentCreate }))
				return false;
			return true;
		}
		public bool CanCopyAppointment(AppointmentItem apt) {
			return CanPerformOperation(apt, scheduler.AllowAppointmentCopy, (e) => scheduler.RaiseCustomAllowAppointmentCopy(e));
		}
		public bool CanCopyAppointments(IList<AppointmentItem> appointments) {
			return CanPerformOperation(appointments, scheduler.AllowAppointmentCopy, (e) => scheduler.RaiseCustomAllowAppointmentCopy(e));
		}
		public bool IsConflictResolved(AppointmentItem clone, AppointmentItem source, bool copy) {
			// The early exit applies only when conflicts are allowed and the scheduler reports
			// that the conflict event cannot be raised. Otherwise conflicts are computed even when
			// they are allowed, so a handler still sees them.
			if (scheduler.AllowAppointmentConflicts && !scheduler.CanRaiseAppointmentItemConflictEvent())
				return true;
			IList<AppointmentItem> conflicts = ObtainConflictedAppointments(clone, source, copy);
			return IsConflictResolvedCore(conflicts, source, copy);
		}
		IList<AppointmentItem> ObtainConflictedAppointments(AppointmentItem clone, AppointmentItem source, bool copy) {
			TimeInterval intersectionInterval = CalculateIntersectionInterval(clone);
			AppointmentItemConflictsCalculator conflictsCalculator = CreateConflictsCalculator();
			List<AppointmentItem> calculatedConflicts = conflictsCalculator.CalculateConflicts(clone, intersectionInterval);
			// The handler receives the computed list. The value returned is e.Conflicts read after
			// the handler has run, so whatever the handler leaves there decides the outcome.
			AppointmentItemConflictEventArgs e = new AppointmentItemConflictEventArgs(source, clone, calculatedConflicts);
			e.SetInterval(intersectionInterval);
			scheduler.RaiseAppointmentItemConflictEvent(e);
			return e.Conflicts;
		}
		/// <summary>
		/// Example: when an appointment is moved (copy false) and its only conflict is itself, or
		/// the same occurrence of the same pattern, the conflict counts as resolved. With copy
		/// true, that single match still goes through IsActualConflict.
		/// </summary>
		bool IsConflictResolvedCore(IList<AppointmentItem> conflicts, AppointmentItem source, bool copy) {
			if (conflicts.Count <= 0)
				return true;
			if (!copy && conflicts.Count == 1 && AreTheSameAppointments(conflicts[0], source))
				return true;
			int count = conflicts.Count;
			for (int i = 0; i < count; i++)
				if (IsActualConflict(conflicts[i], source, copy))
					return false;
			return true;
		}
		bool AreTheSameAppointments(AppointmentItem firstAppointment, AppointmentItem secondAppointment) {
			// Two occurrences count as the same when they share the pattern instance and the
			// recurrence index, even if they are different objects. Any other pair must be the
			// very same object.
			if (firstAppointment.Type == AppointmentType.Occurrence && secondAppointment.Type == AppointmentType.Occurrence) {
				return ReferenceEquals(firstAppointment.RecurrencePattern, secondAppointment.RecurrencePattern) &&
					firstAppointment.RecurrenceIndex == secondAppointment.RecurrenceIndex;
			} else
				return ReferenceEquals(firstAppointment, secondAppointment);
		}
		/// <summary>
		/// A conflict is ignored when it is an occurrence whose pattern is the source. Otherwise a
		/// move also ignores an appointment the scheduler reports as currently edited, while a copy
		/// counts every remaining match.
		/// </summary>
		bool IsActualConflict(AppointmentItem conflictedApt, AppointmentItem source, bool copy) {
			if (!ReferenceEquals(conflictedApt.RecurrencePattern, source))
				if (copy || !scheduler.IsAppointmentCurrentlyEdited(conflictedApt))
					return true;
			return false;
		}
		/// <summary>
		/// Pattern appointments take their interval from AppointmentCollection.CalcPatternInterval
		/// instead of their own interval.
		/// </summary>
		TimeInterval CalculateIntersectionInterval(AppointmentItem appointment) {
			if (appointment.Type != AppointmentType.Pattern)
				return ((IInternalAppointment)appointment).CreateInterval();
			return AppointmentCollection.CalcPatternInterval(appointment);
		}
		AppointmentItemConflictsCalculator CreateConflictsCalculator() {
			return new AppointmentItemConflictsCalculator(scheduler.AppointmentItems);
		}
		public bool CanEditAppointment(AppointmentItem apt) {
			return CanPerformOperation(apt, scheduler.AllowAppointmentEdit, (e)=> scheduler.RaiseCustomAllowAppointmentEdit(e));
		}
		public bool CanEditAppointments(IList<AppointmentItem> appointments) {
			return CanPerformOperation(appointments, scheduler.AllowAppointmentEdit, (e)=> scheduler.RaiseCustomAllowAppointmentEdit(e));
		}
		public bool CanDragAppointments(IList<AppointmentItem> appointments) {
			return CanPerformOperation(appointments, scheduler.AllowAppointmentDrag, (e) => scheduler.RaiseCustomAllowAppointmentDrag(e));
		}
		public bool CanInplaceEditorShow(AppointmentItem apt) {
			return CanPerformOperation(apt, scheduler.AllowInplaceEditor, (e)=> scheduler.RaiseCustomAllowInplaceEditor(e));
		}
		public bool CanDeleteAppointments(IList<AppointmentItem> appointments) {
			return CanPerformOperation(appointments, scheduler.AllowAppointmentDelete, (e)=> scheduler.RaiseCustomAllowAppointmentDelete(e));
		}
		public bool CanDeleteAppointment(AppointmentItem appointment) {
			return CanPerformOperation(appointment, scheduler.AllowAppointmentDelete, (e) => scheduler.RaiseCustomAllowAppointmentDelete(e));
		}
		/// <summary>
		/// The flag and the interval limit are ANDed first and passed in e.Allow, so a handler sees
		/// that default and may override it either way. With no action, the default is returned
		/// directly.
		/// </summary>
		bool CanPerformOperation(AppointmentItem appointment, bool canDoIt, Action<AppointmentItemOperationEventArgs> raiseEventAction) {
			canDoIt = canDoIt && FitIntoLimitInterval(appointment.Interval);
			if (raiseEventAction == null)
				return canDoIt;
			AppointmentItemOperationEventArgs e = new AppointmentItemOperationEventArgs(appointment);
			e.Allow = canDoIt;
			raiseEventAction(e);
			return e.Allow;
		}
		/// <summary>
		/// An empty list returns false before any event is raised. Each item gets its own event,
		/// and the loop stops at the first false, so later items raise no event.
		/// </summary>
		bool CanPerformOperation(IList<AppointmentItem> appointments, bool canDoIt, Action<AppointmentItemOperationEventArgs> raiseEventAction) {
			int appCount = appointments.Count;
			if (appCount == 0)
				return false;
			for (int i = 0; i < appCount; i++) {
				AppointmentItem apt = appointments[i];
				bool result = canDoIt && FitIntoLimitInterval(apt.Interval);
				if (raiseEventAction != null) {
					AppointmentItemOperationEventArgs e = new AppointmentItemOperationEventArgs(apt) { Allow = result };
					raiseEventAction(e);
					result = e.Allow;
				}
				if (!result)
					return false;
			}
			return true;
		}
		bool CanPerformOperation(bool canDoIt, Action<AppointmentItemOperationEventArgs> raiseEventAction, AppointmentItemOperationEventArgs args) {
			if (raiseEventAction == null)
				return canDoIt;
			raiseEventAction(args);
			return args.Allow;
		}
		/// <summary>
		/// The scheduler's selected-interval validation doubles as the limit on appointment
		/// intervals; the TimeInterval is converted to a DateTimeRange first.
		/// </summary>
		bool FitIntoLimitInterval(TimeInterval interval) {
			return scheduler.CheckValidSelectedInterval(DateTimeRangeHelper.ToDateTimeRange(interval));
		}
	}
}
