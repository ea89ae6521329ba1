/*
 * Follows the AppointmentContentPresenter that templates an element and passes that presenter's
 * property changes to a callback only while the element is loaded. Each load also calls the
 * callback once with null.
 */
using System;
using System.Windows;


namespace DevExpress.Xpf.Scheduling.Visual {
	class AppointmentContentPartBinder {
		readonly Action<DependencyPropertyChangedEventArgs?> contentPresenterUpdated;

		public AppointmentContentPresenter ContentPresenter { get; private set; }

		FrameworkElement Owner { get; set; }

		public AppointmentContentPartBinder(FrameworkElement contentPartPresenter, Action<DependencyPropertyChangedEventArgs?> contentPresenterUpdated) {
			Owner = contentPartPresenter;
			Owner.Loaded += OnLoaded;
			Owner.Unloaded += OnUnloaded;
			this.contentPresenterUpdated = contentPresenterUpdated;
		}
		void OnLoaded(object sender, RoutedEventArgs e) {
			// A templated parent that is not a presenter leaves ContentPresenter null and
			// subscribes to nothing.
			ContentPresenter = Owner.TemplatedParent as AppointmentContentPresenter;
			if (ContentPresenter == null)
				return;
			ContentPresenter.DependencyPropertyChanged += OnContentPresenterDependencyPropertyChanged;
			contentPresenterUpdated(null);
		}
		void OnUnloaded(object sender, RoutedEventArgs e) {
			if (ContentPresenter != null) {
				// Detaching here stops an unloaded element from still receiving changes.
				ContentPresenter.DependencyPropertyChanged -= OnContentPresenterDependencyPropertyChanged;
			}
			ContentPresenter = null;
		}
		void OnContentPresenterDependencyPropertyChanged(object sender, DependencyPropertyChangedEventArgs e) {
			contentPresenterUpdated(e);
		}
	}
}
