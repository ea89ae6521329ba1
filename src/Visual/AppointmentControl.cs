using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Visual {
	public abstract class AppointmentControl : ContentControl, IResizableAppointment {
		const double ResizeAreaSize = 5;
		static readonly DependencyPropertyKey EditorViewModelPropertyKey = DependencyProperty.RegisterReadOnly("EditorViewModel", typeof(AppointmentInplaceEditorViewModel), typeof(AppointmentControl), new PropertyMetadata(null));
		public static readonly DependencyProperty EditorViewModelProperty = EditorViewModelPropertyKey.DependencyProperty;
		public AppointmentViewModel ViewModel { get; private set; }
		public AppointmentInplaceEditorViewModel EditorViewModel { get { return (AppointmentInplaceEditorViewModel)GetValue(EditorViewModelProperty); } }
		protected abstract bool IsVertical { get; }
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
			base.OnPropertyChanged(e);
			if(e.Property != DataContextProperty)
				return;
			if(ViewModel != null)
				ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
			ViewModel = DataContext as AppointmentViewModel;
			if(ViewModel != null)
				ViewModel.PropertyChanged += OnViewModelPropertyChanged;
			UpdateEditorViewModel();
		}
		void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e) {
			if(e.PropertyName == "EditorViewModel")
				UpdateEditorViewModel();
		}
		void UpdateEditorViewModel() {
			SetValue(EditorViewModelPropertyKey, ViewModel == null ? null : ViewModel.EditorViewModel);
		}
		// An edge resizes only where the appointment really starts or ends, not where it is cut
		// off by the view.
		bool IsMouseOverStartArea(bool vertical) {
			if(ViewModel == null || !ViewModel.HasStartBorder || IsVertical != vertical)
				return false;
			Point position = Mouse.GetPosition(this);
			double coordinate = vertical ? position.Y : position.X;
			return coordinate >= 0 && coordinate < ResizeAreaSize;
		}
		bool IsMouseOverEndArea(bool vertical) {
			if(ViewModel == null || !ViewModel.HasEndBorder || IsVertical != vertical)
				return false;
			Point position = Mouse.GetPosition(this);
			double coordinate = vertical ? position.Y : position.X;
			double size = vertical ? ActualHeight : ActualWidth;
			return coordinate <= size && coordinate > size - ResizeAreaSize;
		}
		public bool IsMouseOverLeftArea() {
			return IsMouseOverStartArea(false);
		}
		public bool IsMouseOverTopArea() {
			return IsMouseOverStartArea(true);
		}
		public bool IsMouseOverRightArea() {
			return IsMouseOverEndArea(false);
		}
		public bool IsMouseOverBottomArea() {
			return IsMouseOverEndArea(true);
		}
	}
}
