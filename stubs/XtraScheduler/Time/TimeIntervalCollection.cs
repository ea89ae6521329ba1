// Stand-in for the scheduling core's interval collections: a list of time intervals that tells its observers of changes.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.XtraScheduler {
	public class TimeIntervalCollection : ObservableCollection<TimeInterval>, ICloneable {
		public DateTime Start {
			get {
				if(Count == 0)
					return DateTime.MinValue;
				DateTime result = this[0].Start;
				foreach(TimeInterval interval in this)
					if(interval.Start < result)
						result = interval.Start;
				return result;
			}
		}
		public DateTime End {
			get {
				DateTime result = DateTime.MinValue;
				foreach(TimeInterval interval in this)
					if(interval.End > result)
						result = interval.End;
				return result;
			}
		}
		public TimeSpan Duration { get { return End - Start; } }
		public TimeInterval Interval { get { return new TimeInterval(Start, End); } }
		public void SetContent(TimeIntervalCollection source) {
			Clear();
			foreach(TimeInterval interval in source)
				Add(interval.Clone(true));
		}
		public void TransformTo(TimeIntervalCollection source) {
			// Keeps the intervals that stay, so observers see only the real removals and insertions.
			int index = 0;
			foreach(TimeInterval interval in source) {
				int found = IndexOf(interval, index);
				if(found < 0)
					base.InsertItem(index, interval.Clone(true));
				else {
					for(int i = found - 1; i >= index; i--)
						RemoveAt(i);
					if(this[index].AllDay != interval.AllDay)
						this[index] = interval.Clone(true);
				}
				index++;
			}
			while(Count > index)
				RemoveAt(Count - 1);
		}
		public void Shift(TimeSpan offset) {
			for(int i = 0; i < Count; i++) {
				TimeInterval shifted = this[i].Clone(true);
				shifted.Start += offset;
				shifted.End = this[i].End + offset;
				this[i] = shifted;
			}
		}
		public virtual object Clone() {
			TimeIntervalCollection result = (TimeIntervalCollection)Activator.CreateInstance(GetType());
			CopyPropertiesTo(result);
			foreach(TimeInterval interval in this)
				result.Items.Add(interval.Clone(true));
			return result;
		}
		protected virtual void CopyPropertiesTo(TimeIntervalCollection target) {
		}
		int IndexOf(TimeInterval interval, int startIndex) {
			for(int i = startIndex; i < Count; i++)
				if(this[i].Equals(interval))
					return i;
			return -1;
		}
	}
	public abstract class DiscreteIntervalCollection : TimeIntervalCollection {
		public abstract DateTime RoundToStart(TimeInterval interval);
		public DateTime RoundToEnd(TimeInterval interval) {
			DateTime start = RoundToStart(interval);
			DateTime end = start;
			while(end < interval.End || end == start)
				end = NextStart(end);
			return end;
		}
		protected abstract DateTime NextStart(DateTime start);
		protected override void InsertItem(int index, TimeInterval item) {
			// An added span is cut into whole units; units already held are not added twice.
			DateTime end = RoundToEnd(item);
			for(DateTime start = RoundToStart(item); start < end; ) {
				DateTime next = NextStart(start);
				TimeInterval unit = new TimeInterval(start, next);
				if(!Contains(unit))
					base.InsertItem(FindInsertIndex(start), unit);
				if(next == start)
					break;
				start = next;
			}
		}
		int FindInsertIndex(DateTime start) {
			int index = Count;
			while(index > 0 && this[index - 1].Start > start)
				index--;
			return index;
		}
	}
	public class DayIntervalCollection : DiscreteIntervalCollection {
		public override DateTime RoundToStart(TimeInterval interval) {
			return interval.Start.Date;
		}
		protected override DateTime NextStart(DateTime start) {
			return DateTimeHelper.AddTimeSpanWithoutOverfull(start, DateTimeHelper.DaySpan);
		}
	}
	public class WeekIntervalCollection : DiscreteIntervalCollection {
		public WeekIntervalCollection() {
			FirstDayOfWeek = DayOfWeek.Sunday;
		}
		public DayOfWeek FirstDayOfWeek { get; set; }
		public override DateTime RoundToStart(TimeInterval interval) {
			return DateTimeHelper.GetStartOfWeekUI(interval.Start, FirstDayOfWeek);
		}
		protected override DateTime NextStart(DateTime start) {
			return DateTimeHelper.AddTimeSpanWithoutOverfull(start, DateTimeHelper.WeekSpan);
		}
		protected override void CopyPropertiesTo(TimeIntervalCollection target) {
			((WeekIntervalCollection)target).FirstDayOfWeek = FirstDayOfWeek;
		}
	}
}
