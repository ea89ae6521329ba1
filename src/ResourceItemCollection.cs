using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using DevExpress.Xpf.Scheduling.VisualData;

using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling {
	public class ResourceItemCollection : SourceObjectContainerCollection<ResourceItem> {
		/// <summary>
		/// Duplicate resource items are rejected.
		/// </summary>
		protected override bool AllowDuplicates { get { return false; } }
		protected override ResourceItem GetIdFallbackValue() {
			return null;
		}
		internal static bool InternalMatchIdToResourceIdCollection(IEnumerable resourceIds, object id) {
			foreach (object rId in resourceIds)
				if (InternalMatchIds(rId, id))
					return true;
			return false;
		}
		/// <summary>
		/// An EmptyResourceId on either side matches any id, so it acts as a wildcard; otherwise
		/// ids must be equal by object.Equals, or by their text when one of them is text (shared ids are stored as text).
		/// </summary>
		internal static bool InternalMatchIds(object id1, object id2) {
			return IsEmptyResourceId(id1) || IsEmptyResourceId(id2) || object.Equals(id1, id2)
				|| (id1 is string || id2 is string) && id1 != null && id2 != null && Convert.ToString(id1, CultureInfo.InvariantCulture) == Convert.ToString(id2, CultureInfo.InvariantCulture);
		}
		internal static bool IsEmptyResourceId(object id) {
			return id is EmptyResourceId;
		}
		/// <summary>
		/// True on the first resource whose id matches any id in the list; an empty list on either
		/// side gives false.
		/// </summary>
		internal static bool InternalAreResourceIdsCollectionsIntersect(IEnumerable resourceIds, IEnumerable<ResourceItem> resources) {
			foreach (ResourceItem ri in resources)
				if (InternalMatchIdToResourceIdCollection(resourceIds, ri.Id))
					return true;
			return false;
		}
	}
}
