using System.Windows;
using System.Windows.Media;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class DayCellControl : CellControl {
		static DayCellControl() {
			DefaultStyleKeyProperty.OverrideMetadata(typeof(DayCellControl), new FrameworkPropertyMetadata(typeof(DayCellControl)));
		}
		protected override void GetSchemaBrushes(out Brush background, out Brush leftBorderBrush, out Brush bottomBorderBrush) {
			DayCellViewModel cell = ViewModel as DayCellViewModel;
			if(cell == null) {
				base.GetSchemaBrushes(out background, out leftBorderBrush, out bottomBorderBrush);
				return;
			}
			CellBrushSchema schema = cell.IsWorkTime ? cell.BrushSchema.GetLightCellBrushSchema() : cell.BrushSchema.GetDarkCellBrushSchema();
			background = schema.Background;
			leftBorderBrush = schema.DarkBorderBrush;
			// Full hours end with the dark line, the slots inside an hour with the light one.
			bottomBorderBrush = cell.IsHourBoundary ? schema.DarkBorderBrush : schema.LightBorderBrush;
		}
	}
}
