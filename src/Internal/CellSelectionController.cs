/*
 * Keeps the scheduler's selected cell interval and selected resource coerced to what the active
 * view and the limit interval allow. It also tracks the anchor from which a multi-cell selection
 * is extended. The controller writes SelectedInterval, SelectedResource and SelectedResourceSource
 * with SetCurrentValue while matching lock flags are set, so the OnSelected…Changed handlers
 * return early during its own writes and handle only changes made elsewhere. Every accepted change
 * ends in NotifyChanged, which queues a CellSelectionChanged update on the scheduler.
 * FreezeSelectionWhileDo blocks all selection setters while an action runs.
 */
using System;
using DevExpress.Mvvm;
namespace DevExpress.Xpf.Scheduling.Internal {
	public class CellSelectionController {
		bool lockSelectedInterval;
		bool lockSelectedResource;
		bool lockSelectedResourceSource;
		bool allowMultiSelect;
		/// <summary>
		/// While this is set, the selection setters do nothing and return true as if a change had
		/// happened.
		/// </summary>
		bool lockSelectionChanges;
		public CellSelectionController(SchedulerControl scheduler) {
			Scheduler = scheduler;
			allowMultiSelect = Scheduler.AllowCellMultiSelect;
		}
		internal bool AllowMultiSelect {
			get { return this.allowMultiSelect; }
			set {
				if(allowMultiSelect == value)
					return;
				allowMultiSelect = value;
			}
		}
		/// <summary>
		/// Anchor of the current selection. ContinueSelection extends from it, and only full
		/// selection changes move it.
		/// </summary>
		internal DateTime SelectionStart { get; private set; }
		protected SchedulerControl Scheduler { get; private set; }
		public bool CoerceSelection() {
			if(this.lockSelectionChanges)
				return true;
			return SetSelection(Scheduler.SelectedInterval, Scheduler.SelectedResource);
		}
		public virtual bool SetSelection(DateTimeRange interval) {
			if(this.lockSelectionChanges)
				return true;
			return SetSelectionCore(interval);
		}
		public virtual void ContinueSelection(DateTimeRange range, bool treatAsCellRange = false) {
			if(this.lockSelectionChanges)
				return;
			if(!AllowMultiSelect) {
				SetSelection(range);
				return;
			}
			// A cell range anchors on its whole length and a point on one tick; the view then
			// rounds the anchor to its cells.
			TimeSpan duration = treatAsCellRange ? DateTimeRangeHelper.GetDuration(range) : TimeSpan.FromTicks(1);
			DateTimeRange roundedInterval = RoundSelectedInterval(SelectionStart, SelectionStart + duration);
			// Overlapping ranges are merged. Otherwise the selection spans from the anchor to the
			// far edge of the range: if the anchor rounds to 9:00–9:30, a range of 11:00–11:30
			// gives 9:00–11:30 and a range of 7:00–7:30 gives 7:00–9:30. Passing false keeps the
			// anchor in place.
			if(!DateTimeRangeHelper.IntersectWithoutBounds(roundedInterval, range).IsEmpty) {
				SetSelectionCore(range.Union(roundedInterval), false);
				return;
			}
			if(range.Start >= roundedInterval.End) {
				SetSelectionCore(new DateTimeRange(roundedInterval.Start, range.End), false);
				return;
			}
			SetSelectionCore(new DateTimeRange(range.Start, roundedInterval.End), false);
		}
		public virtual bool SetSelection(DateTimeRange interval, ResourceItem resource) {
			if(this.lockSelectionChanges)
				return true;
			interval = CoerceSelectedInterval(interval);
			resource = CoerceSelectionResource(resource);
			object sourceObject = resource.SourceObject;
			// Returns false when, after coercion, all three scheduler properties are unchanged, so
			// no notification is sent.
			if(interval == Scheduler.SelectedInterval && resource == Scheduler.SelectedResource && sourceObject == Scheduler.SelectedResourceSource)
				return false;
			this.lockSelectedInterval = true;
			this.lockSelectedResource = true;
			this.lockSelectedResourceSource = true;
			Scheduler.SetCurrentValue(SchedulerControl.SelectedIntervalProperty, interval);
			Scheduler.SetCurrentValue(SchedulerControl.SelectedResourceProperty, resource);
			Scheduler.SetCurrentValue(SchedulerControl.SelectedResourceSourceProperty, resource.SourceObject);
			// The locks are released only after all three values and the anchor are written.
			SelectionStart = interval.Start;
			this.lockSelectedInterval = false;
			this.lockSelectedResource = false;
			this.lockSelectedResourceSource = false;
			NotifyChanged();
			return true;
		}
		public bool ChangeSelectedResource(ResourceItem resource) {
			// Unlike SetSelection, this ignores the freeze flag and leaves the interval and the
			// anchor untouched.
			resource = CoerceSelectionResource(resource);
			object sourceObject = resource.SourceObject;
			if(resource == Scheduler.SelectedResource && sourceObject == Scheduler.SelectedResourceSource)
				return false;
			this.lockSelectedResource = true;
			this.lockSelectedResourceSource = true;
			Scheduler.SetCurrentValue(SchedulerControl.SelectedResourceProperty, resource);
			Scheduler.SetCurrentValue(SchedulerControl.SelectedResourceSourceProperty, resource.SourceObject);
			this.lockSelectedResource = false;
			this.lockSelectedResourceSource = false;
			NotifyChanged();
			return true;
		}
		public virtual void OnSelectedIntervalChanged(DateTimeRange oldValue, DateTimeRange newValue) {
			if(this.lockSelectedInterval)
				return;
			DateTimeRange coercedValue = CoerceSelectedInterval(newValue);
			SelectionStart = coercedValue.Start;
			// A value the view does not accept is replaced by its coerced form instead of being
			// notified; an accepted value is notified directly. Either way, the anchor follows the
			// coerced start.
			if(coercedValue != newValue)
				Scheduler.SetCurrentValue(SchedulerControl.SelectedIntervalProperty, coercedValue);
			else
				NotifyChanged();
		}
		public virtual void OnSelectedResourceChanged(ResourceItem oldValue, ResourceItem newValue) {
			if(this.lockSelectedResource)
				return;
			ResourceItem coercedValue = CoerceSelectionResource(newValue);
			if(coercedValue != newValue)
				Scheduler.SetCurrentValue(SchedulerControl.SelectedResourceProperty, coercedValue);
			else {
				// SelectedResourceSource is kept in step with the accepted resource under its own
				// lock, so OnSelectedResourceSourceChanged ignores this write.
				this.lockSelectedResourceSource = true;
				Scheduler.SetCurrentValue(SchedulerControl.SelectedResourceSourceProperty, coercedValue.SourceObject);
				this.lockSelectedResourceSource = false;
				NotifyChanged();
			}
		}
		public virtual void OnSelectedResourceSourceChanged(object oldValue, object newValue) {
			if(this.lockSelectedResourceSource)
				return;
			// The resource source is translated back to a resource item. SelectedResource is not
			// locked here, so OnSelectedResourceChanged still handles this write if it is called
			// for it.
			Scheduler.SetCurrentValue(SchedulerControl.SelectedResourceProperty, Scheduler.GetResourceItemBySourceObject(newValue));
		}
		public void FreezeSelectionWhileDo(Action action) {
			lockSelectionChanges = true;
			try {
				action();
			}
			finally {
				// Cleared in finally, so an exception from the action does not leave the selection
				// frozen.
				lockSelectionChanges = false;
			}
		}
		protected void NotifyChanged() {
			this.Scheduler.QueueOrRunApplyChanges(SchedulerChangeType.CellSelectionChanged);
		}
		bool SetSelectionCore(DateTimeRange interval, bool updateFirstSelected = true) {
			if(this.lockSelectionChanges) return true;
			interval = CoerceSelectedInterval(interval);
			if(interval == Scheduler.SelectedInterval)
				return false;
			this.lockSelectedInterval = true;
			Scheduler.SetCurrentValue(SchedulerControl.SelectedIntervalProperty, interval);
			if (updateFirstSelected)
				SelectionStart = interval.Start;
			this.lockSelectedInterval = false;
			NotifyChanged();
			return true;
		}
		DateTimeRange CoerceSelectedInterval(DateTimeRange interval) {
			if(Scheduler == null || Scheduler.ActiveView == null)
				return interval;
			// The view coerces first, and the limit interval further narrows the result when the
			// scheduler has one. Without an active view, the interval passes unchanged.
			DateTimeRange coercedInterval = Scheduler.ActiveView.CoerceSelectedInterval(interval);
			if(!Scheduler.HasLimitInterval)
				return coercedInterval;
			var calculator = Scheduler.ActiveView.CreateLimitIntervalCalculator();
			return calculator.CoerceSelectedInterval(coercedInterval);
		}
		ResourceItem CoerceSelectionResource(ResourceItem resource) {
			if(Scheduler == null || Scheduler.ActiveView == null)
				return ResourceItemEmpty.Resource;
			return Scheduler.ActiveView.CoerceSelectionResource(resource);
		}
		protected virtual DateTimeRange RoundSelectedInterval(DateTime selectionStart, DateTime selectionEnd) {
			DateTimeRange res = new DateTimeRange(selectionStart, selectionEnd);
			if(Scheduler == null || Scheduler.ActiveView == null)
				return res;
			return Scheduler.ActiveView.RoundSelectedInterval(res);
		}
	}
}
