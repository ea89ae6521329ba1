/*
 * Tracks which appointment items are selected in a scheduler and keeps that selection consistent
 * with the view. Every change to the internal observable collection triggers a pass that sets
 * IsSelected on each appointment view model of the active view, so callers change the selection
 * only through the select and remove methods. An optional external list can be two-way bound to
 * the collection through source objects. The selection can be trimmed to visible resources or
 * intervals. It can also be saved as links before data is reloaded, then restored by resolving
 * those links against the reloaded items.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.XtraScheduler;
using DevExpress.Mvvm;
using DevExpress.Utils;
using DevExpress.Xpf.Scheduling;
using System;
namespace DevExpress.Xpf.Scheduling.Internal {
	public class AppointmentItemSelectionController {
		SchedulerControl scheduler;
		SchedulerObservableCollection<AppointmentItem> selectedAppointments;
		bool allowAppointmentMultiSelect;
		IDisposable selectedAppointmentsBinding;
		System.Collections.IList selectedAppointmentsSource;
		/// <summary>
		/// Links captured by SaveSelectedAppointments. The field is null when nothing is pending,
		/// so RestoreSelectedAppointments acts at most once per save.
		/// </summary>
		List<AppointmentItemLink> savedSelection;
		public AppointmentItemSelectionController(bool allowAppointmentMultiSelect, SchedulerControl control) {
			Guard.ArgumentNotNull(control, "control");
			this.allowAppointmentMultiSelect = allowAppointmentMultiSelect;
			this.scheduler = control;
			this.selectedAppointments = new SchedulerObservableCollection<AppointmentItem>();
			// Subscribing here means every add, remove, clear or range change refreshes the
			// IsSelected flags of the view models.
			this.selectedAppointments.CollectionChanged += OnSelectedAppointmentsChanged;
		}
		public bool AllowAppointmentMultiSelect {
			get { return this.allowAppointmentMultiSelect; }
			set {
				if(allowAppointmentMultiSelect == value)
					return;
				allowAppointmentMultiSelect = value;
				// Turning multi-select off trims an existing selection to its last item; turning
				// it on leaves the selection as it is.
				ValidateMultiSelect();
			}
		}
		public ObservableCollection<AppointmentItem> SelectedAppointments { get { return selectedAppointments; } }
		public System.Collections.IList SelectedAppointmentsSource {
			get { return selectedAppointmentsSource; }
			set {
				if(selectedAppointmentsSource == value)
					return;
				selectedAppointmentsSource = value;
				// The previous binding is disposed before a new list is bound, so at most one
				// external list is synchronized at a time; setting null only unbinds.
				if(selectedAppointmentsBinding != null) {
					selectedAppointmentsBinding.Dispose();
					selectedAppointmentsBinding = null;
				}
				if(value != null)
					selectedAppointmentsBinding = CollectionBindingHelper.Bind<AppointmentItem, object>(selectedAppointments, ConvertToSelectedAppointmentItem, ConvertBackSelectedAppointmentItem, selectedAppointmentsSource, false, false);
			}
		}
		public void ClearSelection() {
			this.selectedAppointments.Clear();
		}
		internal void SelectAppointments(IEnumerable<AppointmentItem> appointments) {
			ClearSelection();
			this.selectedAppointments.AddRange(appointments);
		}
		internal void SelectSingleAppointment(AppointmentItem appointment) {
			ClearSelection();
			ContinueSelectionAppointment(appointment);
		}
		internal void ContinueSelectionAppointment(AppointmentItem appointment) {
			// Without multi-select the collection is cleared first, so it holds at most one item.
			// The new item is appended without checking whether it is already selected.
			if(!AllowAppointmentMultiSelect)
				this.selectedAppointments.Clear();
			this.selectedAppointments.Add(appointment);
		}
		internal void RemoveAppointmentSelection(AppointmentItem appointment) {
			this.selectedAppointments.Remove(appointment);
		}
		internal bool IsAppointmentSelected(AppointmentItem appointment) {
			return IndexOfSelectedAppointment(appointment) >= 0;
		}
		internal void RemoveAppointmentsFromSelection(IEnumerable<AppointmentItem> appointments) {
			// An empty selection needs no lookups, which also skips the null check that
			// IndexOfSelectedAppointment makes for each argument.
			if(this.selectedAppointments.Count == 0)
				return;
			foreach(AppointmentItem appointment in appointments)
				RemoveAppointmentFromSelection(appointment);
		}
		internal void RemovePatternOccurrences(AppointmentItem pattern) {
			// Iterates backwards so RemoveAt does not shift items still to be visited. Besides
			// occurrences of the given pattern, any item of type Pattern is also dropped.
			for(int i = this.selectedAppointments.Count - 1; i >= 0; i --)
				if(this.selectedAppointments[i].RecurrencePattern == pattern || this.selectedAppointments[i].Type == AppointmentType.Pattern)
					this.selectedAppointments.RemoveAt(i);
		}
		internal void UpdateSelectedAppointmentsByResources(ResourceItemCollection visibleResources) {
			IEnumerable<object> visibleResourceIds = visibleResources.Select((r) => r.Id);
			for (int i = this.selectedAppointments.Count - 1; i >= 0; i--) {
				// An empty resource collection keeps every item. Otherwise an item stays only when
				// its ResourceId matches one of the visible resource ids.
				if (visibleResources.Count <= 0 || ResourceItemCollection.InternalMatchIdToResourceIdCollection(visibleResourceIds, this.selectedAppointments[i].ResourceId)) continue;
				this.selectedAppointments.RemoveAt(i);
			}
		}
		internal void UpdateSelectedAppointmentsByIntervals(TimeIntervalCollection visibleIntervals) {
			for(int i = this.selectedAppointments.Count - 1; i >= 0; i--) {
				// An item survives if it intersects any visible interval under
				// IntersectsWithExcludingBoundsEx; with no intervals, every item is removed.
				bool isVisible = false;
				foreach(TimeInterval visibleInterval in visibleIntervals) {
					if(visibleInterval.IntersectsWithExcludingBoundsEx(this.selectedAppointments[i].Interval))
						isVisible = true;
				}
				if(!isVisible)
					this.selectedAppointments.RemoveAt(i);
			}
		}
		internal void UpdateSelectedAppointmentsByInterval(TimeInterval interval) {
			for(int i = this.selectedAppointments.Count - 1; i >= 0; i--)
				if(!interval.IntersectsWithExcludingBoundsEx(this.selectedAppointments[i].Interval))
					this.selectedAppointments.RemoveAt(i);
		}
		internal void SaveSelectedAppointments()  {
			// Items whose non-null Id appears more than once are left out, while items with a null
			// Id are always kept. For example, Ids A, A, B and null save links for B and the
			// null-Id item. Occurrences become OccurrenceItemLink; all other types become
			// NormalAppointmentItemLink.
			this.savedSelection = selectedAppointments.GroupBy(x => x.Id).Where(x => x.Key == null || x.Count() == 1).SelectMany(x => x).Select(x => AppointmentItemLink.Create(x)).ToList();
		}
		internal void RestoreSelectedAppointments() {
			if(savedSelection == null)
				return;
			// Links that no longer resolve yield null and are dropped. The remaining items then
			// replace the current selection, and the saved links are discarded.
			var target = savedSelection.Select(x => x.GetAppointment(scheduler)).Where(x => x != null);
			SelectAppointments(target);
			savedSelection = null;
		}
		protected virtual IEnumerable<AppointmentViewModel> ObtainAllAppointmentViewModels() {
			// Without an active view or its visual data, there are no view models to update.
			if (this.scheduler.ActiveView == null || this.scheduler.ActiveView.VisualData == null)
				return Enumerable.Empty<AppointmentViewModel>();
			return this.scheduler.ActiveView.VisualData.AllAppointments;
		}
		AppointmentItem ConvertToSelectedAppointmentItem(object arg) {
			return this.scheduler.GetAppointmentItemBySourceObject(arg);
		}
		object ConvertBackSelectedAppointmentItem(AppointmentItem arg) {
			return arg.SourceObject;
		}
		void OnSelectedAppointmentsChanged(object sender, NotifyCollectionChangedEventArgs e) {
			foreach(AppointmentViewModel model in ObtainAllAppointmentViewModels())
				model.IsSelected = IsAppointmentSelected(model.Appointment);
		}
		void ValidateMultiSelect() {
			int selectedCount = this.selectedAppointments.Count;
			if(this.allowAppointmentMultiSelect || selectedCount <= 1)
				return;
			// Removes every item except the last one added. For example, with three selected
			// items, indices 1 and 0 are removed and the former index 2 remains.
			for(int i = selectedCount - 2; i >= 0; i --)
				this.selectedAppointments.RemoveAt(i);
		}
		int IndexOfSelectedAppointment(AppointmentItem appointment) {
			ValidateAppointment(appointment);
			// Normal and changed occurrences are found by IndexOf on the collection. Plain and
			// deleted occurrences are matched by pattern and recurrence index instead of by
			// instance. Any other type, including Pattern, gives -1.
			if(appointment.Type == AppointmentType.Normal || appointment.Type == AppointmentType.ChangedOccurrence)
				return this.selectedAppointments.IndexOf(appointment);
			if(appointment.Type == AppointmentType.Occurrence || appointment.Type == AppointmentType.DeletedOccurrence)
				return IndexOfSelectedOccurrence(appointment);
			return -1;
		}
		int IndexOfSelectedOccurrence(AppointmentItem appointment) {
			AppointmentItem pattern = appointment.RecurrencePattern;
			if(pattern == null)
				return -1;
			int recurrenceIndex = appointment.RecurrenceIndex;
			for(int i = 0; i < this.selectedAppointments.Count; i++) {
				AppointmentItem selectedAppointment = this.selectedAppointments[i];
				if(IsTheSameOccurrence(pattern, recurrenceIndex, selectedAppointment))
					return i;
			}
			return -1;
		}
		bool IsTheSameOccurrence(AppointmentItem recurrencePattern, int recurrenceIndex, AppointmentItem occurrence) {
			return occurrence.RecurrencePattern == recurrencePattern && occurrence.RecurrenceIndex == recurrenceIndex;
		}
		void ValidateAppointment(AppointmentItem appointment) {
			if(appointment == null)
				XtraScheduler.Native.Exceptions.ThrowArgumentException("appointment", appointment);
		}
		void RemoveAppointmentFromSelection(AppointmentItem appointment) {
			int index = IndexOfSelectedAppointment(appointment);
			if(index != -1)
				this.selectedAppointments.RemoveAt(index);
			// A pattern is never found by IndexOfSelectedAppointment, so removing one works by
			// dropping its selected occurrences instead.
			if(appointment.Type == AppointmentType.Pattern)
				RemovePatternOccurrences(appointment);
		}
		/// <summary>
		/// Remembers enough of an item to find the matching item again after a reload;
		/// GetAppointment returns null when it cannot.
		/// </summary>
		abstract class AppointmentItemLink {
			public static AppointmentItemLink Create(AppointmentItem apt) {
				if(apt.Type == AppointmentType.Occurrence)
					return new OccurrenceItemLink(apt);
				return new NormalAppointmentItemLink(apt);
			}
			public AppointmentItemLink(AppointmentItem item) {
			}
			public abstract AppointmentItem GetAppointment(SchedulerControl scheduler);
		}
		class OccurrenceItemLink : AppointmentItemLink {
			public OccurrenceItemLink(AppointmentItem apt)
				: base(apt) {
				this.RecurrenceIndex = apt.RecurrenceIndex;
				// Requires the occurrence to have a RecurrencePattern. The pattern is recorded by
				// its RecurrenceInfoId rather than by reference.
				this.RecurrenceId = apt.RecurrencePattern.RecurrenceInfoId;
			}
			int RecurrenceIndex { get; set; }
			object RecurrenceId { get; set; }
			public override AppointmentItem GetAppointment(SchedulerControl scheduler) {
				var ds = scheduler.DataSource as DataSource;
				if (ds == null)
					return null;
				// Resolves only when the data source is a DataSource and the pattern is in its
				// load cache. The occurrence is then rebuilt from the stored recurrence index.
				AppointmentItem pattern = ds.AppointmentSourceObjectManager.FindPatternInLoadCache(RecurrenceId);
				if (pattern == null)
					return null;
				return pattern.GetOccurrence(RecurrenceIndex);
			}
		}
		class NormalAppointmentItemLink : AppointmentItemLink {
			public NormalAppointmentItemLink(AppointmentItem apt)
				: base(apt) {
				Id = apt.Id;
				SourceObject = apt.SourceObject;
			}
			object SourceObject { get; set; }
			object Id { get; set; }
			public override AppointmentItem GetAppointment(SchedulerControl scheduler) {
				if(scheduler == null)
					return null;
				AppointmentItem apt = null;
				// Id takes precedence, and the source object is used only for items without an Id;
				// with neither, the result is null.
				if(Id != null)
					apt = scheduler.AppointmentItems.GetById(Id);
				else if(SourceObject != null)
					apt = scheduler.GetAppointmentItemBySourceObject(SourceObject);
				return apt;
			}
		}
	}
}
