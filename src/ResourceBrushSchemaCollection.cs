/*
 * A freezable collection of resource brush schemas whose CreateInstanceCore returns a new, empty
 * collection of the same type.
 */
using System.Windows;

namespace DevExpress.Xpf.Scheduling {
	public class ResourceBrushSchemaCollection : FreezableCollection<ResourceBrushSchema> {
		protected override Freezable CreateInstanceCore() {
			return new ResourceBrushSchemaCollection();
		}
	}
}
