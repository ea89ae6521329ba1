using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class AppointmentContentPresenter : ContentControl {
		static AppointmentContentPresenter() {
			DefaultStyleKeyProperty.OverrideMetadata(typeof(AppointmentContentPresenter), new FrameworkPropertyMetadata(typeof(AppointmentContentPresenter)));
		}
		public event DependencyPropertyChangedEventHandler DependencyPropertyChanged;
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
			base.OnPropertyChanged(e);
			if(DependencyPropertyChanged != null)
				DependencyPropertyChanged(this, e);
		}
	}
}
