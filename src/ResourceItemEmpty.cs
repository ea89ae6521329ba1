namespace DevExpress.Xpf.Scheduling {
	public sealed class EmptyResourceId {
		internal EmptyResourceId() { }
	}
	public static class ResourceItemEmpty {
		static readonly EmptyResourceId id = new EmptyResourceId();
		static readonly ResourceItem resource = new ResourceItem() { Id = id };
		public static object Id { get { return id; } }
		public static ResourceItem Resource { get { return resource; } }
	}
}
