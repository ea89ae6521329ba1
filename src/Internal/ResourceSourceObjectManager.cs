/*
 * Connects scheduler resource items to the resources source. It maps Id always; Caption, Color and
 * Visible when they are set; and every custom field under its own name. CreateMappingCore chooses
 * the mapping class by name, and any unknown name becomes a custom field mapping. After the base
 * processes changed properties, the color mapping is given the declared type of the source's color
 * property.
 */
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
using DevExpress.Mvvm.Native;
using System.Reflection;

namespace DevExpress.Xpf.Scheduling.Internal {
	class ResourceSourceObjectManager : SourceObjectManager<ResourceItem, ResourceMappings, ResourceItemCollection> {
		public ResourceSourceObjectManager(DataSource dataSource)
			: base(dataSource) {
		}
		protected override object OriginalSource { get { return DataSource.ResourcesSource; } }
		protected override ResourceItemCollection Items { get { return Scheduler.InternalResourceItems; } }
		protected override string IdMappingName { get { return "Id"; } }
		protected override void CreateActualMappings() {
			ActualMappings = new ActualMappingCollection();
			AddMapping(ActualMappings, "Id", Mappings.Id);
			Mappings.Caption.Do(m => AddMapping(ActualMappings, "Caption", m));
			Mappings.Color.Do(m => AddMapping(ActualMappings, "Color", m));
			Mappings.Visible.Do(m => AddMapping(ActualMappings, "Visible", m));
			foreach (CustomFieldMapping mapping in Mappings.CustomFieldMappings) {
				AddMapping(ActualMappings, mapping.Name, mapping.Mapping);
			}
		}
		protected override ResourceItem CreateObjectItem() {
			return new ResourceItem();
		}
		protected override MappingBase CreateMappingCore(string name) {
			if (string.IsNullOrEmpty(name))
				return null;
			switch (name) {
				case "Id":
					return new ResourceIdMapping();
				case "Caption":
					return new ResourceCaptionMapping();
				case "Color":
					// The color mapping takes ColorSavingType when it is created; its SourceType
					// is filled in later by UpdateColorType.
					return new ResourceItemColorMapping() { ColorSaving = Mappings.ColorSavingType };
				case "Visible":
					return new ResourceVisibleMapping();
				default:
					return new ResourceCustomFieldMapping();
			}
		}
		/// <summary>
		/// Runs after the base processing so that UpdateColorType sees the mappings and source type
		/// that result from it.
		/// </summary>
		protected override void ProcessChangedProperties() {
			base.ProcessChangedProperties();
			UpdateColorType();
		}
		/// <summary>
		/// Sets the color mapping's SourceType to the type of the public source property named by
		/// Mappings.Color.FieldName, and stops without change when any needed piece or that
		/// property is missing.
		/// </summary>
		void UpdateColorType() {
			if (ActualMappings == null || SourceObjectType == null || Mappings == null)
				return;
			if (Mappings.Color == null)
				return;
			MappingBase colorMapping = ActualMappings.GetByMember("Color");
			if (colorMapping == null)
				return;
			PropertyInfo propertyInfo = SourceObjectType.GetProperty(Mappings.Color.FieldName);
			if (propertyInfo != null)
				((ResourceItemColorMapping)colorMapping).SourceType = propertyInfo.PropertyType;
		}
	}
}
