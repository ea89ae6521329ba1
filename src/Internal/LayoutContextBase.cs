/*
 * Gives a view's layout pass the appointments for each (interval, resource) pair and caches each
 * answer. GetAppointments fills one pair on demand. UpdateVisibleAppointmentsCache fetches every
 * uncached pair the view needs with a single query over their combined span, then calls
 * ApplyLayoutContextProcessed. Appointments passed to Add are kept in a separate list and merged
 * into every query. Add and Remove drop the cached pairs whose interval intersects the appointment
 * and mark its containers dirty. Subclasses supply the view's pairs and the way appointment
 * intervals snap to cells or cell containers.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Internal {
	internal abstract class LayoutContextBase : ILayoutContext {
		/// <summary>
		/// Each cached list is already filtered by resource and ordered by start ascending, then by
		/// end descending.
		/// </summary>
		readonly Dictionary<IntervalResourcePair, IList<AppointmentItem>> cache = new Dictionary<IntervalResourcePair, IList<AppointmentItem>>();
		/// <summary>
		/// Holds the appointments passed to Add. They are concatenated into every query, and Clear
		/// keeps only those that Control.AppointmentItems does not contain.
		/// </summary>
		readonly List<AppointmentItem> addedAppointments = new List<AppointmentItem>();
		LayoutContextDataHelper dataHelper;
		protected LayoutContextBase(ViewBase view) {
			View = view;
		}
		protected ViewBase View { get; private set; }
		internal SchedulerControl Control { get { return View.Scheduler; } }
		/// <summary>
		/// Created on first access through the virtual CreateDataHelper, not in the constructor.
		/// </summary>
		LayoutContextDataHelper DataHelper { get { return dataHelper ?? (dataHelper = CreateDataHelper()); } }
		protected abstract IEnumerable<IntervalResourcePair> NewViewBasedIntervalResources { get; }
		protected abstract IEnumerable<TimeInterval> SnapAppointmentIntervalToCellContainers(TimeInterval interval);
		protected abstract IEnumerable<TimeInterval> SnapAppointmentIntervalToCells(TimeInterval interval);
		protected abstract void ApplyLayoutContextProcessed();
		protected virtual LayoutContextDataHelper CreateDataHelper() {
			return new LayoutContextDataHelper(this);
		}
		protected TimeInterval GetViewActualVisibleTime() {
			return View.InnerActualVisibleIntervals.Interval;
		}
		public IList<AppointmentItem> GetAppointments(TimeInterval interval, ResourceItem resource) {
			IntervalResourcePair key = new IntervalResourcePair(interval, resource);
			IList<AppointmentItem> result;
			if(!cache.TryGetValue(key, out result)) {
				HashSet<IntervalResourcePair> pairs = new HashSet<IntervalResourcePair>() { key };
				result = SelectAppointments(DataHelper.GetAppointments(interval, pairs).Concat(addedAppointments), interval, resource);
				cache[key] = result;
			}
			return result;
		}
		public void UpdateVisibleAppointmentsCache() {
			// Only pairs with no cache entry are requested. When all pairs are cached, no query
			// runs, but ApplyLayoutContextProcessed is still called.
			HashSet<IntervalResourcePair> pairs = new HashSet<IntervalResourcePair>(NewViewBasedIntervalResources.Where(p => !cache.ContainsKey(p)));
			if(pairs.Count != 0) {
				// The query covers the earliest start to the latest end. For example, pairs for
				// 9:00–10:00 and 13:00–14:00 give one 9:00–14:00 query, and each pair then filters
				// its own subset from the list.
				TimeInterval span = new TimeInterval(pairs.Min(p => p.Interval.Start), pairs.Max(p => p.Interval.End));
				List<AppointmentItem> appointments = DataHelper.GetAppointments(span, pairs).Concat(addedAppointments).ToList();
				foreach(IntervalResourcePair pair in pairs)
					cache[pair] = SelectAppointments(appointments, pair.Interval, pair.Resource);
			}
			ApplyLayoutContextProcessed();
		}
		public void Clear() {
			cache.Clear();
			// The cache is emptied, and added appointments that now appear in the control's own
			// collection leave the added list.
			addedAppointments.RemoveAll(a => Control.AppointmentItems.Contains(a));
		}
		public void Add(AppointmentItem appointment) {
			addedAppointments.Add(appointment);
			OnAppointmentChanged(appointment);
		}
		public void Remove(AppointmentItem appointment) {
			OnAppointmentChanged(appointment);
			addedAppointments.Remove(appointment);
		}
		public int GetAppointmentsByResourceCountApproximately(ResourceItem resource) {
			// Sums over every cached pair for the resource. An appointment that spans several
			// cached intervals is therefore counted once per interval.
			return cache.Where(x => x.Key.Resource == resource).Sum(x => x.Value.Count);
		}
		public IEnumerable<IntervalResourcePair> GetCellContainerIntervalResourcesFromAppointment(AppointmentItem appointment, bool snapToCellContainers) {
			IEnumerable<TimeInterval> intervals = snapToCellContainers ? SnapAppointmentIntervalToCellContainers(appointment.Interval) : SnapAppointmentIntervalToCells(appointment.Interval);
			// The snapped intervals are materialised once, so the snapping runs only once and not
			// once per matching resource.
			List<TimeInterval> intervalList = intervals.ToList();
			foreach(ResourceItem resource in GetAppointmentResources(appointment))
				foreach(TimeInterval interval in intervalList)
					yield return new IntervalResourcePair(interval, resource);
		}
		IEnumerable<ResourceItem> GetAppointmentResources(AppointmentItem appointment) {
			// With no control, no resource is checked and the sequence is empty.
			IList<ResourceItem> resources = Control != null ? (IList<ResourceItem>)Control.InnerVisibleResources : new ResourceItem[0];
			return resources.Where(r => CreateFilter(r).Calculate(appointment));
		}
		AppointmentResourcesMatchFilter CreateFilter(ResourceItem resource) {
			return new AppointmentResourcesMatchFilter() { Resources = new[] { resource }, ResourceSharing = Control != null && Control.ResourceSharing };
		}
		protected virtual IList<AppointmentItem> SelectAppointments(IEnumerable<AppointmentItem> appointments, TimeInterval interval, ResourceItem resource) {
			AppointmentResourcesMatchFilter filter = CreateFilter(resource);
			// Distinct drops an appointment that shows up twice, for example once from the data
			// helper and once from the added list.
			return appointments
				.Where(a => a.Interval.IntersectsWithExcludingBoundsEx(interval) && filter.Calculate(a))
				.Distinct()
				.OrderBy(a => a.Start).ThenByDescending(a => a.End)
				.ToList();
		}
		void OnAppointmentChanged(AppointmentItem appointment) {
			TimeInterval interval = appointment.Interval;
			// The keys are copied to a list first because the dictionary cannot be changed while
			// it is being enumerated.
			foreach(IntervalResourcePair key in cache.Keys.Where(k => k.Interval.IntersectsWithExcludingBoundsEx(interval)).ToList())
				cache.Remove(key);
			View.MarkAppointmentContainersDirty(appointment);
		}
	}
}
