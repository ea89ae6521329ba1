using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class CellControl : ContentControl {
		public static readonly DependencyProperty IsSelectedProperty;
		static readonly DependencyPropertyKey IsSelectedPropertyKey;
		static CellControl() {
			DefaultStyleKeyProperty.OverrideMetadata(typeof(CellControl), new FrameworkPropertyMetadata(typeof(CellControl)));
			IsSelectedPropertyKey = DependencyProperty.RegisterReadOnly("IsSelected", typeof(bool), typeof(CellControl), new FrameworkPropertyMetadata(false));
			IsSelectedProperty = IsSelectedPropertyKey.DependencyProperty;
		}
		public bool IsSelected {
			get { return (bool)GetValue(IsSelectedProperty); }
			private set { SetValue(IsSelectedPropertyKey, value); }
		}
		public CellViewModel ViewModel { get; private set; }
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
			base.OnPropertyChanged(e);
			if(e.Property == DataContextProperty) {
				if(ViewModel != null)
					ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
				ViewModel = DataContext as CellViewModel;
				if(ViewModel != null)
					ViewModel.PropertyChanged += OnViewModelPropertyChanged;
				Setup();
			}
		}
		void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e) {
			Setup();
		}
		protected virtual void Setup() {
			IsSelected = ViewModel != null && ViewModel.IsSelected;
			InvalidateVisual();
		}
		protected virtual void GetSchemaBrushes(out Brush background, out Brush leftBorderBrush, out Brush bottomBorderBrush) {
			CellBrushSchema schema = ViewModel.BrushSchema.GetLightCellBrushSchema();
			background = schema.Background;
			leftBorderBrush = schema.DarkBorderBrush;
			bottomBorderBrush = schema.LightBorderBrush;
		}
		protected override void OnRender(DrawingContext drawingContext) {
			base.OnRender(drawingContext);
			if(ViewModel == null || ViewModel.BrushSchema == null)
				return;
			Brush background, leftBorderBrush, bottomBorderBrush;
			GetSchemaBrushes(out background, out leftBorderBrush, out bottomBorderBrush);
			Size size = RenderSize;
			drawingContext.DrawRectangle(IsSelected ? SystemColors.HighlightBrush : background, null, new Rect(size));
			// Each cell draws only its left and bottom edges, so neighbouring cells share one line.
			drawingContext.DrawRectangle(leftBorderBrush, null, new Rect(0, 0, Math.Min(1, size.Width), size.Height));
			drawingContext.DrawRectangle(bottomBorderBrush, null, new Rect(0, Math.Max(0, size.Height - 1), size.Width, Math.Min(1, size.Height)));
		}
	}
}
