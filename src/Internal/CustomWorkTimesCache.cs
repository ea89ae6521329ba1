/*
 * Caches custom work-time ranges under a key that a subclass builds from an interval and a
 * resource. AddRanges merges the given ranges into non-overlapping pieces before storing them, and
 * FindRanges looks them up with the same key. Merging also widens TotalRange to cover every
 * non-zero range accepted, until Clear resets both the table and the total. The day cache keys by
 * the start date, the timeline cache by the whole interval, and both add the resource id when it
 * is not null.
 */
using System;
using System.Collections.Generic;

namespace DevExpress.Xpf.Scheduling.Internal {
	#region CustomWorkTimesCacheBase
	public abstract class CustomWorkTimesCacheBase {
		/// <summary>
		/// Maps each key to ranges that do not overlap, in merge order rather than sorted order.
		/// </summary>
		readonly Dictionary<object, List<DevExpress.Mvvm.TimeSpanRange>> innerTable = new Dictionary<object, List<DevExpress.Mvvm.TimeSpanRange>>();
		/// <summary>
		/// Zero means nothing has been accepted yet; the first non-zero range replaces it rather
		/// than being unioned with Zero.
		/// </summary>
		DevExpress.Mvvm.TimeSpanRange totalRange = DevExpress.Mvvm.TimeSpanRange.Zero;
		protected abstract object CreateUniqueKey(DevExpress.Mvvm.DateTimeRange interval, ResourceItem resource);
		public bool IsEmpty { get { return innerTable.Count == 0; } }
		public DevExpress.Mvvm.TimeSpanRange TotalRange { get { return totalRange; } }
		protected Dictionary<object, List<DevExpress.Mvvm.TimeSpanRange>> InnerTable {
			get { return innerTable; }
		}
		public List<DevExpress.Mvvm.TimeSpanRange> FindRanges(DevExpress.Mvvm.DateTimeRange interval, ResourceItem resource) {
			// Callers get null for an empty cache, a null resource or a missing key alike.
			if (IsEmpty || resource == null)
				return null;
			object key = CreateUniqueKey(interval, resource);
			List<DevExpress.Mvvm.TimeSpanRange> result;
			if (innerTable.TryGetValue(key, out result))
				return result;
			return null;
		}
		public void AddRanges(DevExpress.Mvvm.DateTimeRange interval, ResourceItem resource, IEnumerable<DevExpress.Mvvm.TimeSpanRange> ranges) {
			if (resource == null || ranges == null)
				return;
			List<DevExpress.Mvvm.TimeSpanRange> unionedRanges = UnionRanges(ranges);
			// Input holding only invalid ranges yields an empty list and nothing is stored; input
			// holding only zero ranges stores a single Zero entry.
			if (unionedRanges.Count == 0)
				return;
			object key = CreateUniqueKey(interval, resource);
			// Dictionary.Add throws when the key already exists, so each key can be added only
			// once between Clears; TotalRange has already been widened by then.
			innerTable.Add(key, unionedRanges);
		}
		public void Clear() {
			innerTable.Clear();
			totalRange = DevExpress.Mvvm.TimeSpanRange.Zero;
		}
		/// <summary>
		/// Invalid ranges are skipped. The first non-zero range is added as is, and later ones are
		/// merged. Zero ranges before it set addZero, and any later range clears it. Example: Zero,
		/// Zero gives [Zero]; Zero, 9:00-12:00 gives [9:00-12:00].
		/// </summary>
		protected List<DevExpress.Mvvm.TimeSpanRange> UnionRanges(IEnumerable<DevExpress.Mvvm.TimeSpanRange> ranges) {
			List<DevExpress.Mvvm.TimeSpanRange> unionRanges = new List<DevExpress.Mvvm.TimeSpanRange>();
			bool addZero = false;
			foreach (DevExpress.Mvvm.TimeSpanRange range in ranges) {
				if (!range.IsValid)
					continue;
				if (unionRanges.Count == 0) {
					if (range.IsZero)
						addZero = true;
					else {
						addZero = false;
						unionRanges.Add(range);
						if (totalRange.IsZero)
							totalRange = range;
						else
							totalRange = totalRange.Union(range);
					}
				} else {
					addZero = false;
					if (!range.IsZero)
						UnionRangesCore(unionRanges, range);
				}
			}
			if (addZero)
				unionRanges.Add(DevExpress.Mvvm.TimeSpanRange.Zero);
			return unionRanges;
		}
		/// <summary>
		/// Every stored range whose intersection with the new one is non-zero is merged into it,
		/// and the growing range is tested against the entries that follow. Example: [9-11, 13-15]
		/// plus 10-14 becomes 9-14, then 9-15, and the list becomes [9-15].
		/// </summary>
		void UnionRangesCore(List<DevExpress.Mvvm.TimeSpanRange> ranges, DevExpress.Mvvm.TimeSpanRange range) {
			Int32 count = ranges.Count;
			List<int> indexesRemove = new List<int>();
			for (int i = 0; i < count; i++) {
				DevExpress.Mvvm.TimeSpanRange unionRange = ranges[i];
				if (!unionRange.Intersect(range).IsZero) {
					range = unionRange.Union(range);
					indexesRemove.Add(i);
				}
			}
			Int32 countRemove = indexesRemove.Count;
			// Removing from the highest index down keeps the lower recorded indexes valid.
			for (int i = countRemove - 1; i >= 0; i--) {
				ranges.RemoveAt(indexesRemove[i]);
			}
			totalRange = totalRange.Union(range);
			ranges.Add(range);
		}
	}
	#endregion
	/// <summary>
	/// Intervals that start on the same date share one entry, even when their times differ.
	/// </summary>
	public class CustomDayWorkTimesCache : CustomWorkTimesCacheBase {
		protected override object CreateUniqueKey(DevExpress.Mvvm.DateTimeRange interval, ResourceItem resource) {
			// Keys hold the date and the resource id themselves, so different pairs never share one.
			object key = resource.Id;
			if (key != null)
				return Tuple.Create(interval.Start.Date, key);
			else
				return interval.Start.Date;
		}
	}
	/// <summary>
	/// Only an identical interval, and the same resource id when there is one, finds an entry.
	/// </summary>
	public class CustomTimelineWorkTimesCache : CustomWorkTimesCacheBase {
		protected override object CreateUniqueKey(DevExpress.Mvvm.DateTimeRange interval, ResourceItem resource) {
			object key = resource.Id;
			if (key != null)
				return Tuple.Create(interval, key);
			else
				return interval;
		}
	}
}
