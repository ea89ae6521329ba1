/*
 * Defines the property mappings that link source fields to resource, label and status items. Each
 * one passes a name, a getter and a setter to ItemPropertyMapping, and the Caption setters store
 * an empty string in place of null. The resource color mapping converts between a WPF Color and
 * its stored form: a Color instance, an ARGB or OLE integer, or a string. LabelColorMapping reuses
 * that conversion by routing values through a temporary ResourceItem.
 */
using System;
using System.Globalization;
using System.Windows.Media;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Internal {
	public class ResourceIdMapping : ItemPropertyMapping<ResourceItem, object> {
		public ResourceIdMapping() : base("Id", x => x.Id, (x, v) => x.Id = v) { }
	}
	public class ResourceCaptionMapping : ItemPropertyMapping<ResourceItem, string> {
		public ResourceCaptionMapping() : base("Caption", x => x.Caption, (x, v) => x.Caption = v ?? string.Empty) { }
	}
	public class ResourceItemColorMapping : ItemPropertyMapping<ResourceItem, Color?> {
		public ResourceItemColorMapping() : base("Color", x => x.Color, (x, v) => x.Color = v) { }
		public DXColorSavingType ColorSaving { get; set; }
		internal Type SourceType { get; set; }
		protected override object ToSource(Color? value) {
			if(!value.HasValue)
				return null;
			Color color = value.Value;
			// Null maps to null. Otherwise the stored form follows ActualColorSaving.
			switch(ActualColorSaving) {
				case DXColorSavingType.ColorInstance:
					return color;
				case DXColorSavingType.ArgbColor:
					return color.ToArgb();
				case DXColorSavingType.OleColor:
					return color.ToOle();
				// Any other saving type, ColorString included, stores the color as a string.
				default:
					return WpfColorToStringSerializer.ColorToString(color);
			}
		}
		protected override Color? FromSource(object value) {
			// Null, DBNull and an empty string all read back as no color.
			if(value == null || value is DBNull)
				return null;
			if(value is Color)
				return (Color)value;
			string text = value as string;
			if(text != null)
				return string.IsNullOrEmpty(text) ? (Color?)null : WpfColorToStringSerializer.StringToColor(text);
			// Numbers are widened to Int64 first, and the cast to int keeps the low 32 bits in the
			// default unchecked context. For example, the long 4278190335 (0xFF0000FF) becomes the
			// int -16776961.
			int number = (int)Convert.ToInt64(value, CultureInfo.InvariantCulture);
			return ActualColorSaving == DXColorSavingType.OleColor ? ColorExtensions.FromOle(number) : ColorExtensions.FromArgb(number);
		}
		/// <summary>
		/// When ColorSaving is Auto, SourceType decides: typeof(Color) gives ColorInstance,
		/// typeof(string) gives ColorString, and anything else, including null, gives ArgbColor.
		/// </summary>
		DXColorSavingType ActualColorSaving {
			get {
				if(ColorSaving != DXColorSavingType.Auto)
					return ColorSaving;
				if(SourceType == typeof(Color))
					return DXColorSavingType.ColorInstance;
				if(SourceType == typeof(string))
					return DXColorSavingType.ColorString;
				return DXColorSavingType.ArgbColor;
			}
		}
	}
	public class ResourceCustomFieldMapping : ItemCustomFieldMapping<ResourceItem> {
	}
	public class LabelIdMapping : ItemPropertyMapping<AppointmentLabelItem, object> {
		public LabelIdMapping() : base("Id", x => x.Id, (x, v) => x.Id = v) { }
	}
	public class LabelCaptionMapping : ItemPropertyMapping<AppointmentLabelItem, string> {
		public LabelCaptionMapping() : base("Caption", x => x.Caption, (x, v) => x.Caption = v ?? string.Empty) { }
	}
	public class LabelColorMapping : ItemPropertyMapping<AppointmentLabelItem, Color?> {
		/// <summary>
		/// All conversion goes through a resource color mapping that is set up with the same saving
		/// type and source type.
		/// </summary>
		readonly ResourceItemColorMapping colorConverter = new ResourceItemColorMapping();
		/// <summary>
		/// The setter ignores null, so a missing source color leaves the label's current color
		/// unchanged.
		/// </summary>
		public LabelColorMapping(DXColorSavingType colorSaving, Type sourceType) : base("Color", x => x.Color, (x, v) => { if(v.HasValue) x.Color = v.Value; }) {
			colorConverter.ColorSaving = colorSaving;
			colorConverter.SourceType = sourceType;
		}
		protected override object ToSource(Color? value) {
			// Wraps the color in a throwaway ResourceItem so that the resource mapping's
			// conversion produces the source value.
			return colorConverter.GetValueCore(new ResourceItem() { Color = value });
		}
		protected override Color? FromSource(object value) {
			ResourceItem item = new ResourceItem();
			colorConverter.SetValueCore(item, value);
			return item.Color;
		}
	}
	public class LabelCustomFieldMapping : ItemCustomFieldMapping<AppointmentLabelItem> {
	}
	public class StatusIdMapping : ItemPropertyMapping<AppointmentStatusItem, object> {
		public StatusIdMapping() : base("Id", x => x.Id, (x, v) => x.Id = v) { }
	}
	public class StatusCaptionMapping : ItemPropertyMapping<AppointmentStatusItem, string> {
		public StatusCaptionMapping() : base("Caption", x => x.Caption, (x, v) => x.Caption = v ?? string.Empty) { }
	}
	public class StatusCustomFieldMapping : ItemCustomFieldMapping<AppointmentStatusItem> {
	}
}
