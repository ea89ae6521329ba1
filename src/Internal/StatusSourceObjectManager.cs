/*
 * Builds the mappings that copy fields of status source objects into AppointmentStatusItem
 * instances, on top of the shared SourceObjectManager base. CreateActualMappings asks for Id, then
 * Caption and Brush, then each custom field. CreateMappingCore turns each name into a mapping
 * object, and any unknown non-empty name becomes a custom field mapping.
 */
using System.Reflection;
using DevExpress.Mvvm.Native;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Internal {
	class StatusSourceObjectManager : SourceObjectManager<AppointmentStatusItem, AppointmentStatusMappings, AppointmentStatusItemCollection> {
		public StatusSourceObjectManager(DataSource dataSource) : base(dataSource) { }
		protected override string IdMappingName { get { return "Id"; } }
		protected override object OriginalSource { get { return DataSource.AppointmentStatusesSource; } }
		protected override AppointmentStatusItemCollection Items { get { return Scheduler.InternalAppointmentStatusItems; } }
		protected override void CreateActualMappings() {
			ActualMappings = new ActualMappingCollection();
			AddMapping(ActualMappings, "Id", Mappings.Id);
			Mappings.Caption.Do(m => AddMapping(ActualMappings, "Caption", m));
			Mappings.Brush.Do(m => AddMapping(ActualMappings, "Brush", m));
			foreach(CustomFieldMapping mapping in Mappings.CustomFieldMappings)
				AddMapping(ActualMappings, mapping.Name, mapping.Mapping);
		}
		protected override MappingBase CreateMappingCore(string name) {
			if(string.IsNullOrEmpty(name))
				return null;
			switch(name) {
				case "Id":
					return new StatusIdMapping();
				case "Caption":
					return new StatusCaptionMapping();
				case "Brush":
					// The brush mapping takes BrushSavingType from the mappings. Its SourceType is
					// the type of the source property named by the Brush field, when that property
					// exists.
					AppointmentStatusBrushMapping brushMapping = new AppointmentStatusBrushMapping() { BrushSavingType = Mappings.BrushSavingType };
					PropertyInfo property = SourceObjectType == null || Mappings.Brush == null ? null : SourceObjectType.GetProperty(Mappings.Brush.FieldName);
					if(property != null)
						brushMapping.SourceType = property.PropertyType;
					// For a table-backed source, SourceObjectType is DataRowView, which does not
					// expose columns as properties. The column's DataType is therefore used and
					// takes priority.
					if(DataTable != null && Mappings.Brush != null && DataTable.Columns.Contains(Mappings.Brush.FieldName))
						brushMapping.SourceType = DataTable.Columns[Mappings.Brush.FieldName].DataType;
					return brushMapping;
				default:
					return new StatusCustomFieldMapping();
			}
		}
		protected override AppointmentStatusItem CreateObjectItem() {
			return new AppointmentStatusItem();
		}
	}
}
