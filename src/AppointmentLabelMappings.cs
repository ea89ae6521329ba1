/*
 * Describes how appointment label records in a data source map to label fields: an id, a caption,
 * a color, and how colors are saved. Each setter goes through SetProperty with a property name
 * resolved once in the static constructor. Only Id must be set for the mappings to pass their
 * check. Freezing the object also freezes each mapping that is set.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DevExpress.XtraScheduler;
using System.Windows.Media;
using DevExpress.Xpf.Scheduling.Common;
using System.Windows.Markup;
using DevExpress.Utils;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
namespace DevExpress.Xpf.Scheduling {
	public class AppointmentLabelMappings : MappingsBase {
		static readonly string ColorSavingTypeName;
		static readonly string IdName;
		static readonly string CaptionName;
		static readonly string ColorName;
		DXColorSavingType colorSavingType;
		Mapping id;
		Mapping caption;
		Mapping color;
		#region Static
		static AppointmentLabelMappings() {
			// The names come from lambdas, so they follow any rename of the properties, and they
			// are resolved once here rather than on every set.
			ColorSavingTypeName = ExpressionHelper.GetPropertyName<AppointmentLabelMappings, DXColorSavingType>(x => x.ColorSavingType);
			IdName = ExpressionHelper.GetPropertyName<AppointmentLabelMappings, Mapping>(x => x.Id);
			CaptionName = ExpressionHelper.GetPropertyName<AppointmentLabelMappings, Mapping>(x => x.Caption);
			ColorName = ExpressionHelper.GetPropertyName<AppointmentLabelMappings, Mapping>(x => x.Color);
		}
		#endregion
		public AppointmentLabelMappings() { }
		[DefaultValue(DXColorSavingType.Auto)]
		[Category("Options")]
		public DXColorSavingType ColorSavingType { get { return colorSavingType; } set { SetProperty(ref colorSavingType, value, ColorSavingTypeName); } }
		[Category("Data")]
		[TypeConverter(typeof(MappingConverter))]
		public Mapping Id { get { return id; } set { SetProperty(ref id, value, IdName); } }
		[Category("Data")]
		[TypeConverter(typeof(MappingConverter))]
		public Mapping Caption { get { return caption; } set { SetProperty(ref caption, value, CaptionName); } }
		[Category("Data")]
		[TypeConverter(typeof(MappingConverter))]
		public Mapping Color { get { return color; } set { SetProperty(ref color, value, ColorName); } }
		/// <summary>
		/// Caption and Color may stay null and the check still passes; only a missing Id fails it.
		/// </summary>
		internal override bool CheckRequiredMappings() {
			return Id != null;
		}
		/// <summary>
		/// The base part is frozen first, then the individual mappings.
		/// </summary>
		protected override void FreezeCore() {
			base.FreezeCore();
			// Caption and Color are allowed to be null, so each mapping is reached through Do
			// rather than a direct call.
			Id.Do(x => x.Freeze());
			Caption.Do(x => x.Freeze());
			Color.Do(x => x.Freeze());
		}
	}
}
