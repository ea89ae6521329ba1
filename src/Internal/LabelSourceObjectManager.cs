/*
 * Builds the set of mappings that copies fields of label source objects into AppointmentLabelItem
 * instances, on top of the shared SourceObjectManager base. CreateActualMappings asks for Id, then
 * Caption and Color, then each custom field. AddMapping gets the matching mapping object from
 * CreateMappingCore and leaves out any mapping that has no field name.
 */
using System.Reflection;
using DevExpress.Mvvm.Native;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Internal {
	class LabelSourceObjectManager : SourceObjectManager<AppointmentLabelItem, AppointmentLabelMappings, AppointmentLabelItemCollection> {
		public LabelSourceObjectManager(DataSource dataSource) : base(dataSource) { }
		protected override string IdMappingName { get { return "Id"; } }
		protected override object OriginalSource { get { return DataSource.AppointmentLabelsSource; } }
		protected override AppointmentLabelItemCollection Items { get { return Scheduler.InternalAppointmentLabelItems; } }
		protected override void CreateActualMappings() {
			ActualMappings = new ActualMappingCollection();
			// Id is requested with no check. AddMapping returns without adding anything when
			// Mappings.Id is null or its FieldName is empty.
			AddMapping(ActualMappings, "Id", Mappings.Id);
			Mappings.Caption.Do(m => AddMapping(ActualMappings, "Caption", m));
			Mappings.Color.Do(m => AddMapping(ActualMappings, "Color", m));
			foreach(CustomFieldMapping mapping in Mappings.CustomFieldMappings)
				AddMapping(ActualMappings, mapping.Name, mapping.Mapping);
		}
		protected override MappingBase CreateMappingCore(string name) {
			if(string.IsNullOrEmpty(name))
				return null;
			switch(name) {
				case "Id":
					return new LabelIdMapping();
				case "Caption":
					return new LabelCaptionMapping();
				case "Color":
					// The color mapping is given the CLR type of the source property named by the
					// Color field. This lets Auto saving choose Color, string or ARGB storage.
					// When there is no source type or no such property, null is passed, and Auto
					// then falls back to ARGB integers.
					PropertyInfo property = SourceObjectType == null || Mappings.Color == null ? null : SourceObjectType.GetProperty(Mappings.Color.FieldName);
					return new LabelColorMapping(Mappings.ColorSavingType, property == null ? null : property.PropertyType);
				default:
					// Every other non-empty name is treated as a custom field.
					return new LabelCustomFieldMapping();
			}
		}
		protected override AppointmentLabelItem CreateObjectItem() {
			return new AppointmentLabelItem();
		}
	}
}
