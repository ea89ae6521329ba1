/*
 * Base for mapping sets: it holds a set of custom field mappings and freezes each of them when it
 * is frozen itself, while derived classes implement CheckRequiredMappings.
 */
using System.Collections.ObjectModel;
using DevExpress.Mvvm.Native;

namespace DevExpress.Xpf.Scheduling {
	public abstract class MappingsBase : FreezableBase {
		readonly ObservableCollection<CustomFieldMapping> customFieldMappings = new ObservableCollection<CustomFieldMapping>();
		public ObservableCollection<CustomFieldMapping> CustomFieldMappings { get { return customFieldMappings; } }
		internal abstract bool CheckRequiredMappings();
		protected override void FreezeCore() {
			foreach(CustomFieldMapping mapping in CustomFieldMappings)
				mapping.Freeze();
		}
	}
}
