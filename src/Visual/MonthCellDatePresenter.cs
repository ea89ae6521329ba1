/*
 * Shows a month cell's date text in bold or normal weight. The text comes from the enclosing
 * MonthCellControl's DateString. It is refreshed when that property changes or when the binder
 * reports no specific change. The weight comes from the view model taken from DataContext and is
 * recomputed by the Setup callback that the binding controller holds.
 */
namespace DevExpress.Xpf.Scheduling.Visual {
	using System.Windows;
	using System.Windows.Documents;
	using System.Windows.Media;
	using DevExpress.Xpf.Scheduling.Panels;
	using DevExpress.Xpf.Scheduling.VisualData;
	using DevExpress.XtraScheduler.Native;
	
	public class MonthCellDatePresenter : FastTextBlock {
		ContentPartBinder<MonthCellControl> binder;
		BindingController<MonthCellViewModel> BindingController { get; set; }
		public MonthCellDatePresenter()
			: base() {
			BindingController = new BindingController<MonthCellViewModel>(Setup, null);
			binder = new ContentPartBinder<MonthCellControl>(this, OnContentPresenterUpdated);
		}
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
			base.OnPropertyChanged(e);
			if(e.Property == DataContextProperty) {
				BindingController.ViewModel = DataContext as MonthCellViewModel;
			}
		}
		void OnContentPresenterUpdated(DependencyPropertyChangedEventArgs? e) {
			if(!e.HasValue) {
				UpdateText();
				return;
			}
			if(e.Value.Property == MonthCellControl.DateStringProperty) {
				UpdateText();
			} 
		}
		void Setup() {
			if(BindingController.ViewModel != null) {
				// Bold marks the first day of a month, the first day of a year, and today. Every
				// other case, including having no view model, falls back to normal weight.
				if(BindingController.ViewModel.IsFirstDayOfMonth || BindingController.ViewModel.IsFirstDayOfYear || BindingController.ViewModel.IsToday) {
					this.FontWeight = FontWeights.Bold;
					return;
				}
			}
			this.FontWeight = FontWeights.Normal;
		}
		void UpdateText() {
			this.Text = binder.ContentPresenter.DateString;
		}
	}
}
