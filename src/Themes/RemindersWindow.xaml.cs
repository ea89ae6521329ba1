using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Themes {
	public partial class RemindersWindow : Window, ICurrentWindowService {
		bool isSyncingSelection;
		public RemindersWindow() {
			InitializeComponent();
			DataContextChanged += OnDataContextChanged;
		}
		RemindersWindowViewModel ViewModel { get { return DataContext as RemindersWindowViewModel; } }
		void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
			RemindersWindowViewModel oldViewModel = e.OldValue as RemindersWindowViewModel;
			if(oldViewModel != null) {
				oldViewModel.PropertyChanged -= OnViewModelPropertyChanged;
				((IServiceContainer)oldViewModel).RemoveService(typeof(ICurrentWindowService));
			}
			RemindersWindowViewModel newViewModel = e.NewValue as RemindersWindowViewModel;
			if(newViewModel != null) {
				((IServiceContainer)newViewModel).RemoveService(typeof(ICurrentWindowService));
				((IServiceContainer)newViewModel).AddService(typeof(ICurrentWindowService), this);
				newViewModel.PropertyChanged += OnViewModelPropertyChanged;
				SyncSelection();
			}
		}
		void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e) {
			if(e.PropertyName == "SelectedReminders")
				SyncSelection();
		}
		// The list's selected items cannot be bound, so they are copied both ways here.
		void SyncSelection() {
			if(isSyncingSelection || ViewModel.SelectedReminders == null)
				return;
			isSyncingSelection = true;
			try {
				Editor_Reminders.SelectedItems.Clear();
				foreach(object item in ViewModel.SelectedReminders)
					Editor_Reminders.SelectedItems.Add(item);
			} finally {
				isSyncingSelection = false;
			}
		}
		void OnRemindersSelectionChanged(object sender, SelectionChangedEventArgs e) {
			if(isSyncingSelection || ViewModel == null)
				return;
			isSyncingSelection = true;
			try {
				ViewModel.SelectedReminders = Editor_Reminders.SelectedItems.Cast<object>().ToList();
			} finally {
				isSyncingSelection = false;
			}
		}
		protected override void OnClosing(CancelEventArgs e) {
			base.OnClosing(e);
			if(ViewModel != null)
				ViewModel.WindowClosingCommand.Execute(e);
		}
	}
}
