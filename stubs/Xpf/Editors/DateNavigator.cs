// Stand-in for the outside editors library's date navigator calendar and its style settings.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Utils;

namespace DevExpress.Xpf.Editors.DateNavigator {
	public enum DateNavigatorCalendarView {
		Month
	}
	public class DateNavigator : Control {
		public static readonly DependencyProperty StyleSettingsProperty = DependencyProperty.Register("StyleSettings", typeof(DateNavigatorStyleSettings), typeof(DateNavigator),
			new PropertyMetadata(null, (d, e) => ((DateNavigator)d).OnStyleSettingsChanged((DateNavigatorStyleSettings)e.OldValue, (DateNavigatorStyleSettings)e.NewValue)));
		public static readonly DependencyProperty CalendarViewProperty = DependencyProperty.Register("CalendarView", typeof(DateNavigatorCalendarView), typeof(DateNavigator), new PropertyMetadata(DateNavigatorCalendarView.Month));
		public static readonly DependencyProperty DisplayDateProperty = DependencyProperty.Register("DisplayDate", typeof(DateTime), typeof(DateNavigator), new PropertyMetadata(DateTime.Today));
		public static readonly DependencyProperty SpecialDatesProperty = DependencyProperty.Register("SpecialDates", typeof(IList<DateTime>), typeof(DateNavigator), new PropertyMetadata(null));
		/// <summary>
		/// MaxSelectionLength is stored but never applied to the calendar in this stub, so any
		/// number of days can be picked, whereas the library's navigator limits a selection to this
		/// many days.
		/// </summary>
		public static readonly DependencyProperty MaxSelectionLengthProperty = DependencyProperty.Register("MaxSelectionLength", typeof(int), typeof(DateNavigator), new PropertyMetadata(int.MaxValue));
		readonly ObservableCollection<DateTime> holidays = new ObservableCollection<DateTime>();
		readonly ObservableCollection<DateTime> exactWorkdays = new ObservableCollection<DateTime>();
		// The template is a plain calendar showing DisplayDate's month; the days picked on it go to the style settings.
		static DateNavigator() {
			FrameworkElementFactory calendar = new FrameworkElementFactory(typeof(Calendar));
			calendar.SetValue(Calendar.SelectionModeProperty, CalendarSelectionMode.MultipleRange);
			calendar.SetBinding(Calendar.DisplayDateProperty, new Binding("DisplayDate") { RelativeSource = RelativeSource.TemplatedParent, Mode = BindingMode.TwoWay });
			calendar.AddHandler(Calendar.SelectedDatesChangedEvent, new EventHandler<SelectionChangedEventArgs>(OnCalendarSelectedDatesChanged));
			TemplateProperty.OverrideMetadata(typeof(DateNavigator), new FrameworkPropertyMetadata(new ControlTemplate(typeof(DateNavigator)) { VisualTree = calendar }));
		}
		public DateNavigatorStyleSettings StyleSettings {
			get { return (DateNavigatorStyleSettings)GetValue(StyleSettingsProperty); }
			set { SetValue(StyleSettingsProperty, value); }
		}
		public DateNavigatorCalendarView CalendarView {
			get { return (DateNavigatorCalendarView)GetValue(CalendarViewProperty); }
			set { SetValue(CalendarViewProperty, value); }
		}
		public DateTime DisplayDate {
			get { return (DateTime)GetValue(DisplayDateProperty); }
			set { SetValue(DisplayDateProperty, value); }
		}
		public IList<DateTime> SpecialDates {
			get { return (IList<DateTime>)GetValue(SpecialDatesProperty); }
			set { SetValue(SpecialDatesProperty, value); }
		}
		public int MaxSelectionLength {
			get { return (int)GetValue(MaxSelectionLengthProperty); }
			set { SetValue(MaxSelectionLengthProperty, value); }
		}
		public IList<DateTime> Holidays { get { return holidays; } }
		public IList<DateTime> ExactWorkdays { get { return exactWorkdays; } }
		/// <summary>
		/// In this stub wholeWeeks is ignored and the range is just DisplayDate's month with an
		/// exclusive end, so 15 March gives 1 March to 1 April; the library's navigator works the
		/// range out from the days it displays.
		/// </summary>
		public void CalculateVisibleDateRange(bool wholeWeeks, ref DateTime start, ref DateTime end) {
			start = new DateTime(DisplayDate.Year, DisplayDate.Month, 1);
			end = start.AddMonths(1);
		}
		static void OnCalendarSelectedDatesChanged(object sender, SelectionChangedEventArgs e) {
			Calendar calendar = (Calendar)sender;
			DateNavigatorStyleSettings settings = ((DateNavigator)calendar.TemplatedParent).StyleSettings;
			if(settings != null)
				settings.Select(calendar.SelectedDates.OrderBy(d => d).ToList());
		}
		void OnStyleSettingsChanged(DateNavigatorStyleSettings oldValue, DateNavigatorStyleSettings newValue) {
			if(oldValue != null)
				oldValue.Detach();
			if(newValue != null)
				newValue.Attach(this);
		}
	}
	public class DateNavigatorStyleSettings : DependencyObject {
		protected DateNavigator Navigator { get; private set; }
		protected IServiceContainer ServiceContainer { get; private set; }
		internal void Attach(DateNavigator navigator) {
			Navigator = navigator;
			ServiceContainer = new ServiceContainer();
			RegisterDefaultServices();
		}
		internal void Detach() {
			Navigator = null;
			ServiceContainer = null;
		}
		internal void Select(IList<DateTime> selectedDates) {
			INavigationService navigation = ServiceContainer.GetService(typeof(INavigationService)) as INavigationService;
			if(navigation != null)
				navigation.Select(selectedDates, true);
		}
		protected virtual void RegisterDefaultServices() {
			RegisterService(typeof(IValueEditingService), new ValueEditingService(Navigator, ServiceContainer.GetService));
		}
		protected void RegisterService(Type serviceType, object service) {
			ServiceContainer.RemoveService(serviceType);
			ServiceContainer.AddService(serviceType, service);
		}
	}
	public class CustomizeSpecialDatesEventArgs : EventArgs {
		public CustomizeSpecialDatesEventArgs(IList<DateTime> specialDates) {
			SpecialDates = specialDates;
		}
		public IList<DateTime> SpecialDates { get; set; }
	}
	public class DateCollection {
		readonly List<DateTime> dates;
		readonly HashSet<DateTime> index = new HashSet<DateTime>();
		public DateCollection(int capacity, DXCollectionUniquenessProviderType uniquenessProviderType) {
			dates = new List<DateTime>(capacity);
		}
		public int Count { get { return dates.Count; } }
		public DateTime this[int i] { get { return dates[i]; } }
		public void Add(DateTime date) {
			if(index.Add(date))
				dates.Add(date);
		}
	}
}
