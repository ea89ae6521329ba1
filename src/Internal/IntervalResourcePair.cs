/*
 * Pairs a time interval with a resource so that the pair can be compared and hashed as a value.
 * Equality requires the same resource instance, equal interval wrappers and the same AllDay flag.
 * The hash mixes the same three parts, so equal pairs hash alike. The operators deal with null on
 * either side before calling Equals.
 */
using System;
using DevExpress.Mvvm.Native;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Xpf.Scheduling.Internal {
	public class IntervalResourcePair {
		TimeIntervalWrapper intervalWrapper;
		ResourceItem resource;
		/// <summary>
		/// Two nulls are equal, exactly one null is unequal, and otherwise Equals decides; the !=
		/// operator mirrors these three cases.
		/// </summary>
		public static bool operator==(IntervalResourcePair intervalResource1, IntervalResourcePair intervalResource2) {
			if (ReferenceEquals(intervalResource1, null) && ReferenceEquals(intervalResource2, null))
				return true;
			if (!ReferenceEquals(intervalResource1, null) && ReferenceEquals(intervalResource2, null))
				return false;
			if (ReferenceEquals(intervalResource1, null) && !ReferenceEquals(intervalResource2, null))
				return false;
			return intervalResource1.Equals(intervalResource2);
		}
		public static bool operator!=(IntervalResourcePair intervalResource1, IntervalResourcePair intervalResource2) {
			if (ReferenceEquals(intervalResource1, null) && ReferenceEquals(intervalResource2, null))
				return false;
			if (!ReferenceEquals(intervalResource1, null) && ReferenceEquals(intervalResource2, null))
				return true;
			if (ReferenceEquals(intervalResource1, null) && !ReferenceEquals(intervalResource2, null))
				return true;
			return !intervalResource1.Equals(intervalResource2);
		}
		/// <summary>
		/// The interval is wrapped, and the wrapper supplies the interval's part of equality,
		/// hashing and the AllDay comparison.
		/// </summary>
		public IntervalResourcePair(TimeInterval interval, ResourceItem resource) {
			this.resource = resource;
			intervalWrapper = new TimeIntervalWrapper(interval);
		}
		public TimeInterval Interval { get { return intervalWrapper.Interval; } }
		public ResourceItem Resource { get { return resource; } }
		public override int GetHashCode() {
			return intervalWrapper.GetHashCode() ^ resource.GetHashCode() ^ intervalWrapper.AllDay.GetHashCode();
		}
		public override bool Equals(object obj) {
			IntervalResourcePair other = obj as IntervalResourcePair;
			if (ReferenceEquals(other, null))
				return false;
			if (!ReferenceEquals(other.Resource, Resource))
				return false;
			// Resources are compared by reference, so two distinct resource objects with identical
			// data make the pairs unequal.
			return intervalWrapper.Equals(other.intervalWrapper) && intervalWrapper.AllDay == other.intervalWrapper.AllDay;
		}
		public override string ToString() {
			// Falls back to the default type name when either part is missing, so formatting never
			// reads Caption from a null resource.
			if(ReferenceEquals(this.Interval, null) || this.Resource == null) {
				return base.ToString();
			}
			return String.Format("{0}, {1}", Interval.ToString(), Resource.Caption);
		}
		/// <summary>
		/// The interval is cloned with Clone(true) while the resource is shared, which keeps the
		/// clone equal to the original under the reference comparison of resources.
		/// </summary>
		public IntervalResourcePair Clone() {
			return new IntervalResourcePair(Interval.Clone(true), Resource);
		}
	}
}
