using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling.Internal {
	public class TimeScaleController {
		const int MaxSearchSteps = 100000;
		readonly TimelineView view;
		internal TimeScaleController(TimelineView view) {
			this.view = view;
		}
		/// <summary>
		/// All scales of the view from coarse to fine, measured by the slot that holds today.
		/// </summary>
		internal IEnumerable<TimeScaleBase> ActualScales {
			get {
				if(view.TimeScales == null)
					return Enumerable.Empty<TimeScaleBase>();
				return view.TimeScales.OrderByDescending(x => GetSlotDuration(x)).ToList();
			}
		}
		/// <summary>
		/// The finest enabled scale and its visible slots; null until Update finds an enabled
		/// scale.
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
			if(!visible)
				range = FindNext(scale, range);
			while(intervals.Count < intervalCount && !range.IsEmpty) {
				intervals.Add(new TimeScaleIntervalInfo(range));
				range = FindNext(scale, range);
			}
			MainScaleInfo = new TimeScaleInfo(scale, intervals);
		}
		internal DateTimeRange GetNextTimeRange(DateTime date) {
			ITimeScale scale = GetMainScale();
			if(scale == null)
				return DateTimeRange.Empty;
			bool visible;
			return FindNext(scale, scale.GetTimeRange(date, out visible));
		}
		internal DateTimeRange GetPrevTimeRange(DateTime date) {
			ITimeScale scale = GetMainScale();
			if(scale == null)
				return DateTimeRange.Empty;
			bool visible;
			DateTimeRange range = scale.GetTimeRange(date, out visible);
			for(int i = 0; i < MaxSearchSteps; i++) {
				if(range.Start == DateTime.MinValue)
					break;
				range = scale.GetTimeRange(range.Start.AddTicks(-1), out visible);
				if(visible)
					return range;
			}
			return DateTimeRange.Empty;
		}
		ITimeScale GetMainScale() {
			return MainScaleInfo != null ? MainScaleInfo.Scale : GetSortedAndEnabledScales(false).FirstOrDefault();
		}
		/// <summary>
		/// Skips hidden slots, such as hours outside work time; Empty when none follows.
		/// </summary>
		static DateTimeRange FindNext(ITimeScale scale, DateTimeRange range) {
			for(int i = 0; i < MaxSearchSteps; i++) {
				if(range.End == DateTime.MaxValue || range.End <= range.Start)
					break;
				bool visible;
				range = scale.GetTimeRange(range.End, out visible);
				if(visible)
					return range;
			}
			return DateTimeRange.Empty;
		}
		static TimeSpan GetSlotDuration(ITimeScale scale) {
			bool visible;
			DateTimeRange range = scale.GetTimeRange(DateTime.Today, out visible);
			return range.End - range.Start;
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
