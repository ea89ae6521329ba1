using System;
using System.Reflection;
using System.Windows;

namespace DevExpress.Xpf.Scheduling.Visual {
	class ContentPartBinder<T> where T : FrameworkElement {
		// The presenters raise DependencyPropertyChanged without a shared interface, so the event is found by name.
		static readonly EventInfo dependencyPropertyChangedEvent = typeof(T).GetEvent("DependencyPropertyChanged");
		readonly Action<DependencyPropertyChangedEventArgs?> contentPresenterUpdated;
		readonly DependencyPropertyChangedEventHandler contentPresenterChangedHandler;

		public T ContentPresenter { get; private set; }

		FrameworkElement Owner { get; set; }

		public ContentPartBinder(FrameworkElement contentPartPresenter, Action<DependencyPropertyChangedEventArgs?> contentPresenterUpdated) {
			Owner = contentPartPresenter;
			Owner.Loaded += OnLoaded;
			Owner.Unloaded += OnUnloaded;
			this.contentPresenterUpdated = contentPresenterUpdated;
			contentPresenterChangedHandler = OnContentPresenterDependencyPropertyChanged;
		}
		void OnLoaded(object sender, RoutedEventArgs e) {
			ContentPresenter = Owner.TemplatedParent as T;
			if(ContentPresenter == null)
				return;
			dependencyPropertyChangedEvent.AddEventHandler(ContentPresenter, contentPresenterChangedHandler);
			contentPresenterUpdated(null);
		}
		void OnUnloaded(object sender, RoutedEventArgs e) {
			if(ContentPresenter != null)
				dependencyPropertyChangedEvent.RemoveEventHandler(ContentPresenter, contentPresenterChangedHandler);
			ContentPresenter = null;
		}
		void OnContentPresenterDependencyPropertyChanged(object sender, DependencyPropertyChangedEventArgs e) {
			contentPresenterUpdated(e);
		}
	}
}
