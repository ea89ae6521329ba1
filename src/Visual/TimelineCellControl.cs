/*
 * A timeline cell that chooses its brushes by whether its slot is work time. Setup copies
 * IsWorkTime from the view model. Because the property is registered as affecting render, a change
 * redraws the cell with the light brush schema for work time or the dark schema otherwise.
 */
namespace DevExpress.Xpf.Scheduling.Visual {
	using System.Windows;
	using System.Windows.Media;
	using DevExpress.Xpf.Scheduling.VisualData;
	
	public class TimelineCellControl : CellControl {
		public static readonly DependencyProperty IsWorkTimeProperty;
		/// <summary>
		/// The key is private, so only this class can set IsWorkTime; outside code sees a read-only
		/// property that defaults to false.
		/// </summary>
		static readonly DependencyPropertyKey IsWorkTimePropertyKey;
		static TimelineCellControl() {
			var registrator = DevExpress.Mvvm.UI.Native.DependencyPropertyRegistrator<TimelineCellControl>.New().OverrideDefaultStyleKey();
			registrator.RegisterReadOnly(cell => cell.IsWorkTime, out IsWorkTimePropertyKey, out IsWorkTimeProperty, false, FrameworkPropertyMetadataOptions.AffectsRender);
		}
		public bool IsWorkTime {
			get { return (bool)GetValue(IsWorkTimeProperty); }
			private set { SetValue(IsWorkTimePropertyKey, value); }
		}
		protected override void Setup() {
			base.Setup();
			if(ViewModel != null) {
				IsWorkTime = ((TimelineCellViewModel)ViewModel).IsWorkTime;
				return;
			}
			IsWorkTime = false;
		}
		protected override void GetSchemaBrushes(out Brush background, out Brush leftBorderBrush, out Brush bottomBorderBrush) {
			if(IsWorkTime) {
				CellBrushSchema schema = ViewModel.BrushSchema.GetLightCellBrushSchema();
				background = schema.Background;
				// Both borders use the schema's dark border brush in either branch; only the
				// chosen schema differs.
				leftBorderBrush = schema.DarkBorderBrush;
				bottomBorderBrush = schema.DarkBorderBrush;
				return;
			}
			CellBrushSchema darkSchema = ViewModel.BrushSchema.GetDarkCellBrushSchema();
			background = darkSchema.Background;
			leftBorderBrush = darkSchema.DarkBorderBrush;
			bottomBorderBrush = darkSchema.DarkBorderBrush;
		}
	}
}
