/*
 * Holds the timeline's main time scale and the run of intervals it shows. The view's scales are
 * ordered coarsest first by the length of the range each gives for today, and only enabled ones
 * are used, the finest of them being the main scale. Update fills MainScaleInfo with up to
 * intervalCount consecutive visible ranges from a start date, and layout contexts read it from
 * there. GetNextTimeRange and GetPrevTimeRange step by that scale, or by the finest enabled scale
 * before any Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling.Internal {
	public class TimeScaleController {
		readonly TimelineView view;
		internal TimeScaleController(TimelineView view) {
			this.view = view;
		}
		internal IEnumerable<TimeScaleBase> ActualScales {
			get {
				if(view.TimeScales == null)
					return Enumerable.Empty<TimeScaleBase>();
				// Sorted by GetDuration, the length of today's range for each scale, longest
				// first; ToList hands callers a fixed snapshot of that order.
				return view.TimeScales.OrderByDescending(x => x.GetDuration()).ToList();
			}
		}
		/// <summary>
		/// Null until Update finds an enabled scale, and set back to null when none is enabled.
		/// </summary>
		internal TimeScaleInfo MainScaleInfo { get; private set; }
		internal IList<ITimeScale> GetSortedAndEnabledScales(bool coarseFirst) {
			List<ITimeScale> result = ActualScales.Where(x => x.IsEnabled).Cast<ITimeScale>().ToList();
			if(!coarseFirst)
				result.Reverse();
			return result;
		}
		internal void Update(DateTime start, int intervalCount, bool force) {
			ITimeScale scale = GetSortedAndEnabledScales(false).FirstOrDefault();
			if(scale == null) {
				MainScaleInfo = null;
				return;
			}
			List<TimeScaleIntervalInfo> intervals = new List<TimeScaleIntervalInfo>();
			bool visible;
			DateTimeRange range = scale.GetTimeRange(start, out visible);
			// A start inside a hidden range moves on to the next visible one.
			if(!visible)
				range = scale.GetNextTimeRange(start);
			// Stops early once the scale finds no further visible range and returns Empty.
			while(intervals.Count < intervalCount && !range.IsEmpty) {
				intervals.Add(new TimeScaleIntervalInfo(range));
				range = scale.GetNextTimeRange(range.Start);
			}
			MainScaleInfo = new TimeScaleInfo(scale, intervals);
		}
		internal DateTimeRange GetNextTimeRange(DateTime date) {
			ITimeScale scale = GetMainScale();
			return scale == null ? DateTimeRange.Empty : scale.GetNextTimeRange(date);
		}
		internal DateTimeRange GetPrevTimeRange(DateTime date) {
			ITimeScale scale = GetMainScale();
			return scale == null ? DateTimeRange.Empty : scale.GetPrevTimeRange(date);
		}
		ITimeScale GetMainScale() {
			return MainScaleInfo != null ? MainScaleInfo.Scale : GetSortedAndEnabledScales(false).FirstOrDefault();
		}
	}
	internal class TimeScaleInfo {
		public TimeScaleInfo(ITimeScale scale, IList<TimeScaleIntervalInfo> intervalInfos) {
			Scale = scale;
			IntervalInfos = intervalInfos;
		}
		public ITimeScale Scale { get; private set; }
		public IList<TimeScaleIntervalInfo> IntervalInfos { get; private set; }
	}
	internal class TimeScaleIntervalInfo {
		public TimeScaleIntervalInfo(DateTimeRange interval) {
			Interval = interval;
		}
		public DateTimeRange Interval { get; private set; }
		public DateTime Start { get { return Interval.Start; } }
		public DateTime End { get { return Interval.End; } }
	}
}
