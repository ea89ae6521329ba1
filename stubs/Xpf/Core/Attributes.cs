// Stand-in for the outside UI library's design-time marker attributes.
using System;

namespace DevExpress.Xpf.Core {
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class IgnoreDependencyPropertiesConsistencyCheckerAttribute : Attribute {
	}
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class DXToolboxBrowsableAttribute : Attribute {
	}
}
