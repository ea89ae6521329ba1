// Stand-in for the scheduling core's TimeSpanCollection: a list of time spans such as the zoom steps of a view.
using System;
using System.Collections.ObjectModel;

namespace DevExpress.XtraScheduler {
	public class TimeSpanCollection : Collection<TimeSpan> {
		public int FindNearestTimeSpanIndex(TimeSpan value) {
			int result = -1;
			TimeSpan nearest = TimeSpan.MaxValue;
			for(int i = 0; i < Count; i++) {
				TimeSpan distance = (this[i] - value).Duration();
				if(distance < nearest) {
					nearest = distance;
					result = i;
				}
			}
			return result;
		}
	}
}
