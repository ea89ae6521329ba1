// Stand-in for the scheduling core's resource base: matching a resource id against an appointment's resource ids, where the empty resource id matches any.
using System.Collections;
namespace DevExpress.XtraScheduler.Internal.Implementations {
	public static class ResourceBase {
		public static bool InternalMatchIdToResourceIdCollection(IEnumerable resourceIds, object resourceId) {
			foreach(object id in resourceIds)
				if(id is EmptyResourceId || resourceId is EmptyResourceId || Equals(id, resourceId))
					return true;
			return false;
		}
	}
}
