using System;
using System.ComponentModel;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class BindingController<T> where T : class {
		readonly Action setup;
		readonly Action reset;
		T viewModel;
		public BindingController(Action setup, Action reset) {
			this.setup = setup;
			this.reset = reset;
		}
		public T ViewModel {
			get { return viewModel; }
			set {
				if(ReferenceEquals(viewModel, value)) return;
				INotifyPropertyChanged oldSource = viewModel as INotifyPropertyChanged;
				if(oldSource != null)
					oldSource.PropertyChanged -= OnViewModelPropertyChanged;
				viewModel = value;
				INotifyPropertyChanged newSource = viewModel as INotifyPropertyChanged;
				if(newSource != null)
					newSource.PropertyChanged += OnViewModelPropertyChanged;
				if(viewModel == null && reset != null)
					reset();
				setup();
			}
		}
		void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e) {
			setup();
		}
	}
}
