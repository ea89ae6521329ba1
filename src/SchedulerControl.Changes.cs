/*
 * Applies scheduler changes to the active view and answers the scheduler's data queries. A change
 * type becomes a set of actions, which ApplyChangesCore carries out in a fixed order: it clears
 * the layout context, rebuilds the visual data, creates cell containers and lays out appointments
 * again, then refreshes colors, selection and buttons and raises events. Refreshing data reloads
 * source objects for each requested kind and queues the matching changes rather than running them.
 * The rest finds items by source object, gathers appointments and occurrences for a range, asks
 * handlers for work times and picks resource brush schemas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.Visual;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Xpf.Scheduling {
	public partial class SchedulerControl {
		/// <summary>
		/// Schemas for resources that have their own color, one for each distinct color, created on
		/// first need and then reused.
		/// </summary>
		Dictionary<Color, ResourceBrushSchema> colorBrushSchemas;
		/// <summary>
		/// Hands the change to the action queue's enqueue-or-run method, while QueueApplyChanges
		/// below calls its enqueue-only method.
		/// </summary>
		internal void QueueOrRunApplyChanges(SchedulerChangeType changeType) {
			ActionQueue.EnqueueOrRunChangeActions(changeType);
		}
		internal void QueueApplyChanges(SchedulerChangeType changeType) {
			ActionQueue.EnqueueChangeActions(changeType);
		}
		internal void ApplyChangesCore(SchedulerChangeType changeType) {
			ApplyChangesCore(ChangeActionsCalculatorNew.CalculateActions(changeType));
		}
		internal void ApplyChangesCore(SchedulerChangeActions actions) {
			ViewBase view = ActiveView;
			// Before initialisation, without an active view or before the visible intervals exist,
			// the change is dropped here rather than deferred.
			if(!IsInitialized || view == null || InnerVisibleIntervals == null)
				return;
			if(actions.Contains(SchedulerChangeActions.ClearLayoutContext))
				view.LayoutContext.Clear();
			bool cellsCreated = false;
			// The visual data is rebuilt when requested or when the view has none yet, so the
			// first applied change builds it whatever its actions are.
			if(actions.Contains(SchedulerChangeActions.RecreateViewInfo) || view.VisualData == null) {
				view.RecreateVisualData();
				// Some views build their containers while recreating the visual data; the others get them below.
				cellsCreated = view.VisualData != null && view.VisualData.AllCellContainers.Any();
			}
			IViewVisualData visualData = view.VisualData;
			if(visualData == null)
				return;
			// Containers are created once per pass: skipped when the rebuild already made them,
			// otherwise made when the view info, the intervals or the resources changed.
			if(!cellsCreated && (actions.Contains(SchedulerChangeActions.RecreateViewInfo) || actions.Contains(SchedulerChangeActions.UpdateVisibleIntervals) || actions.Contains(SchedulerChangeActions.UpdateVisibleResources))) {
				visualData.CreateCellContainers();
				cellsCreated = true;
			}
			// Passes whether the containers are new, so fresh containers are not invalidated a
			// second time.
			if(actions.Contains(SchedulerChangeActions.RecalculateAppointments))
				RecalculateAppointments(view, visualData, cellsCreated);
			if(actions.Contains(SchedulerChangeActions.UpdateAppointmentLabelColors))
				visualData.UpdateAppointmentLabelColors();
			if(actions.Contains(SchedulerChangeActions.UpdateAppointmentStatusBrushes))
				visualData.UpdateAppointmentStatusBrushes();
			if(actions.Contains(SchedulerChangeActions.UpdateCellSelection))
				visualData.UpdateCellSelection();
			if(actions.Contains(SchedulerChangeActions.UpdateNavigationButtons))
				visualData.UpdateNavigationButtons(this);
			if(actions.Contains(SchedulerChangeActions.UpdateMoreButtons))
				visualData.UpdateMoreButtons(this);
			// Events are raised last, after the visual data reflects the change.
			if(actions.Contains(SchedulerChangeActions.UpdateVisibleIntervals))
				RaiseVisibleIntervalsChanged();
			if(actions.Contains(SchedulerChangeActions.UpdateAppointmentDates))
				RaiseAppointmentDatesChanged();
		}
		void RecalculateAppointments(ViewBase view, IViewVisualData visualData, bool cellsCreated) {
			if(!cellsCreated)
				visualData.InvalidateCells(false);
			// The visible-appointments cache is refreshed before any container is sent back to
			// read from it.
			view.LayoutContext.UpdateVisibleAppointmentsCache();
			// Laid out containers take their appointments again from the layout context.
			foreach(ICellContainerViewModel container in visualData.AllCellContainers)
				if(container.State == ContainerState.Actual)
					container.State = ContainerState.LayoutContextProcessed;
			visualData.InvalidateAppointments();
		}
		/// <summary>
		/// Each flag in kind reloads one kind of source object; flags can be combined and are
		/// handled in the order resources, labels, statuses, appointments. Nothing happens before
		/// initialisation or when DataSource is not a DataSource.
		/// </summary>
		internal void RefreshData(RefreshDataKind kind) {
			DataSource dataSource = DataSource as DataSource;
			if(!IsInitialized || dataSource == null)
				return;
			if((kind & RefreshDataKind.Resources) != 0) {
				dataSource.ResourceSourceObjectManager.LoadObjects();
				if(ActiveView != null)
					ActiveView.Update(UpdateActions.UpdateResources);
				// The change is only queued here, not applied at once.
				QueueApplyChanges(SchedulerChangeType.StorageResourcesChanged);
			}
			if((kind & RefreshDataKind.Labels) != 0) {
				dataSource.LabelSourceObjectManager.LoadObjects();
				QueueApplyChanges(SchedulerChangeType.StorageLabelsChanged);
			}
			if((kind & RefreshDataKind.Statuses) != 0) {
				dataSource.StatusSourceObjectManager.LoadObjects();
				QueueApplyChanges(SchedulerChangeType.StorageStatusChanged);
			}
			if((kind & RefreshDataKind.Appointments) != 0) {
				dataSource.AppointmentSourceObjectManager.LoadObjects();
				QueueApplyChanges(SchedulerChangeType.StorageAppointmentsChanged);
			}
		}
		internal DateTime GetClientTime() {
			// Converts the current time from TimeZoneEngine.Local into the scheduler's TimeZone.
			return TimeZoneEngineBase.ConvertTime(DateTimeNow, TimeZoneEngine.Local, TimeZone);
		}
		internal AppointmentItem GetAppointmentItemBySourceObject(object sourceObject) {
			// Matches with object.Equals and returns the first match; a null source object or no
			// match gives null.
			return sourceObject == null ? null : InternalAppointmentItems.FirstOrDefault(x => object.Equals(x.SourceObject, sourceObject));
		}
		internal ResourceItem GetResourceItemBySourceObject(object sourceObject) {
			return sourceObject == null ? null : InternalResourceItems.FirstOrDefault(x => object.Equals(x.SourceObject, sourceObject));
		}
		/// <summary>
		/// Returns the appointments that pass the filter and lie in the interval, with recurrence
		/// patterns expanded into their occurrences and deleted occurrences skipped.
		/// </summary>
		internal IEnumerable<AppointmentItem> GetAppointments(DateTimeRange interval) {
			TimeInterval range = interval.ToTimeInterval();
			IAppointmentFilter filter = GetAppointmentFilter();
			List<AppointmentItem> result = new List<AppointmentItem>();
			foreach(AppointmentItem appointment in InternalAppointmentItems) {
				if(appointment.Type == AppointmentType.DeletedOccurrence || !filter.Calculate(appointment))
					continue;
				if(appointment.Type == AppointmentType.Pattern)
					result.AddRange(GetOccurrences(appointment, range));
				else if(appointment.Interval.IntersectsWithExcludingBoundsEx(range))
					result.Add(appointment);
			}
			// Ordered by start, and at equal starts the later end comes first, so 9:00–12:00 is
			// listed before 9:00–10:00.
			return result.OrderBy(x => x.Start).ThenByDescending(x => x.End).ToList();
		}
		/// <summary>
		/// Lazily yields the cached occurrence items of a pattern within the range, and none when
		/// the pattern has no recurrence info.
		/// </summary>
		IEnumerable<AppointmentItem> GetOccurrences(AppointmentItem pattern, TimeInterval range) {
			Appointment patternAppointment = pattern;
			IRecurrenceInfo info = patternAppointment.RecurrenceInfo;
			if(info == null)
				yield break;
			foreach(int index in OccurrenceCalculator.FindOccurrenceIndexes(info, pattern.Duration, range)) {
				// Changed occurrences are items of their own; deleted ones are not shown.
				if(pattern.FindException(index) != null)
					continue;
				// Occurrences come from the item manager's cache; an entry that is not an
				// AppointmentItem is skipped.
				AppointmentItem occurrence = appointmentItemManager.OccurrenceCache.GetOccurrence(patternAppointment, index) as AppointmentItem;
				if(occurrence != null)
					yield return occurrence;
			}
		}
		/// <summary>
		/// Refills the work-time cache by raising CustomWorkTime once for each pair of visible
		/// interval and visible resource. The cache is cleared first, so with no handler, intervals
		/// or resources it ends empty, and a repeated pair asks the handler only once.
		/// </summary>
		internal void CalculateWorkTimes(CustomWorkTimesCacheBase cache, TimeIntervalCollection visibleIntervals, ResourceItemCollection visibleResources) {
			cache.Clear();
			EventHandler<CustomWorkTimeEventArgs> handler = customWorkTime;
			if(handler == null || visibleIntervals == null || visibleResources == null)
				return;
			foreach(TimeInterval interval in visibleIntervals) {
				DateTimeRange range = interval.ToDateTimeRange();
				foreach(ResourceItem resource in visibleResources) {
					if(cache.FindRanges(range, resource) != null)
						continue;
					// The handler gets the range, the resource and the scheduler's WorkTime, and
					// whatever it leaves in WorkTimes is cached.
					CustomWorkTimeEventArgs e = new CustomWorkTimeEventArgs(range, resource, WorkTime);
					handler(this, e);
					cache.AddRanges(range, resource, e.WorkTimes);
				}
			}
		}
		/// <summary>
		/// A resource with its own color gets the schema for that color. Other resources take
		/// schemas from ResourceBrushSchemas in turn by their position, and
		/// ResourceBrushSchema.Empty is used when that collection is missing or empty.
		/// </summary>
		internal ResourceBrushSchema FindResourceBrushSchema(ResourceItem resource) {
			if(resource != null && resource.Color.HasValue) {
				if(colorBrushSchemas == null)
					colorBrushSchemas = new Dictionary<Color, ResourceBrushSchema>();
				ResourceBrushSchema schema;
				if(!colorBrushSchemas.TryGetValue(resource.Color.Value, out schema))
					colorBrushSchemas[resource.Color.Value] = schema = new ResourceBrushSchema(resource.Color.Value);
				return schema;
			}
			ResourceBrushSchemaCollection schemas = ResourceBrushSchemas;
			if(schemas == null || schemas.Count == 0)
				return ResourceBrushSchema.Empty;
			// Resources take the schemas in turn; the empty resource of an ungrouped view takes the first.
			int index = resource == null ? 0 : Math.Max(0, InternalResourceItems.IndexOf(resource));
			// With 3 schemas, the resource at index 4 takes schema 1; a resource not in the list
			// has index -1 and is clamped to 0.
			return schemas[index % schemas.Count];
		}
		internal ViewControlBase GetViewControl(Point hitPoint) {
			return viewHitInfoBuilder.Build(this, hitPoint).Element;
		}
		/// <summary>
		/// Switches to the view suited to the selected days and shows those days, all inside one
		/// batch of the action queue; nothing happens before initialisation, without an active view
		/// or with no dates.
		/// </summary>
		internal void PickView(IList<DateTime> selectedDates) {
			if(!IsInitialized || ActiveView == null || selectedDates == null)
				return;
			// Times are dropped and duplicates removed, so two selections on the same day count as
			// one day, and the days are sorted.
			List<DateTime> days = selectedDates.Select(x => x.Date).Distinct().OrderBy(x => x).ToList();
			if(days.Count == 0)
				return;
			ActionQueue.Batch(() => {
				int index = CalculateActiveViewIndexByDays(days);
				// The view is changed only when the computed index differs, so the current view is
				// not reset.
				if(index != ActiveViewIndex)
					UpdateActiveViewIndex(index);
				ActiveView.UpdateVisibleIntervals(days);
				QueueOrRunApplyChanges(SchedulerChangeType.VisibleIntervalsChanged);
			});
		}
		internal void ShowInplaceEditor() {
			// The editor opens only when exactly one appointment is selected; with none or several
			// nothing happens.
			if(SelectedAppointments.Count == 1)
				InplaceEditorController.ShowOnExistingAppointment(SelectedAppointments[0]);
		}
		internal bool IsAppointmentCurrentlyEdited(AppointmentItem appointment) {
			// An appointment counts as being edited while an edit view model exists for it.
			return appointmentChangeHelper.FindAppointmentEditViewModel(appointment) != null;
		}
	}
}
