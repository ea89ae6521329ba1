/*
 * Groups the field mappings used to read resources from data: identifier, caption, color and
 * visibility, plus how colors are stored. Each setter raises a change notification. Freezing the
 * group also freezes each child mapping that is set.
 */
using System.Windows.Markup;
using System.ComponentModel;
using DevExpress.Xpf.Scheduling.Common;
using DevExpress.Mvvm.Native;
using DevExpress.XtraScheduler;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling {
	public class ResourceMappings : MappingsBase {
		static readonly string ColorSavingTypeName = GetPropertyName(() => (default(ResourceMappings)).ColorSavingType);
		static readonly string IdName = GetPropertyName(() => (default(ResourceMappings)).Id);
		static readonly string CaptionName = GetPropertyName(() => (default(ResourceMappings)).Caption);
		static readonly string ColorName = GetPropertyName(() => (default(ResourceMappings)).Color);
		static readonly string VisibleName = GetPropertyName(() => (default(ResourceMappings)).Visible);
		DXColorSavingType colorSavingType;
		Mapping id;
		Mapping caption;
		Mapping color;
		Mapping visible;
		public ResourceMappings() { }
		/// <summary>
		/// The attribute only guides serialization and designers; the field itself starts at the
		/// enum's zero value.
		/// </summary>
		[DefaultValue(DXColorSavingType.Auto)]
		public DXColorSavingType ColorSavingType {
			get { return colorSavingType; }
			set { SetProperty(ref colorSavingType, value, ColorSavingTypeName); }
		}
		[TypeConverter(typeof(MappingConverter))]
		public Mapping Id {
			get { return id; }
			set { SetProperty(ref id, value, IdName); }
		}
		[TypeConverter(typeof(MappingConverter))]
		public Mapping Caption {
			get { return caption; }
			set { SetProperty(ref caption, value, CaptionName); }
		}
		[TypeConverter(typeof(MappingConverter))]
		public Mapping Color {
			get { return color; }
			set { SetProperty(ref color, value, ColorName); }
		}
		[TypeConverter(typeof(MappingConverter))]
		public Mapping Visible {
			get { return visible; }
			set { SetProperty(ref visible, value, VisibleName); }
		}
		/// <summary>
		/// Only the Id mapping is required; caption, color and visibility may be left unset.
		/// </summary>
		internal override bool CheckRequiredMappings() {
			if(Id != null)
				return true;
			return false;
		}
		protected override void FreezeCore() {
			base.FreezeCore();
			// Do skips null mappings, so unset properties are not frozen and raise no error.
			this.Id.Do(x => x.Freeze());
			this.Caption.Do(x => x.Freeze());
			this.Color.Do(x => x.Freeze());
			this.Visible.Do(x => x.Freeze());
		}
	}
}
