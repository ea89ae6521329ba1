/*
 * Provides the id of the empty resource and one shared ResourceItem carrying that id, created once
 * per type initialisation.
 */
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling {
	public static class ResourceItemEmpty {
		static readonly ResourceItem resource = new ResourceItem() { Id = ResourceEmpty.Id };
		public static object Id { get { return ResourceEmpty.Id; } }
		public static ResourceItem Resource { get { return resource; } }
	}
}
