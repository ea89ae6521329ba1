using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class AllDayCellControl : CellControl {
		static AllDayCellControl() {
			DefaultStyleKeyProperty.OverrideMetadata(typeof(AllDayCellControl), new FrameworkPropertyMetadata(typeof(AllDayCellControl)));
		}
		protected override void GetSchemaBrushes(out Brush background, out Brush leftBorderBrush, out Brush bottomBorderBrush) {
			CellBrushSchema schema = ViewModel.BrushSchema.GetDarkCellBrushSchema();
			background = schema.Background;
			leftBorderBrush = schema.DarkBorderBrush;
			bottomBorderBrush = schema.DarkBorderBrush;
		}
	}
}
