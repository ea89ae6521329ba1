// Stand-in for the outside editors library's date navigator services and its default selection service.
using System;
using System.Collections.Generic;

namespace DevExpress.Xpf.Editors.DateNavigator {
	public interface IValueEditingService {
		DateTime FocusedDate { get; }
		IList<DateTime> SelectedDates { get; }
		DateTime StartDate { get; }
		DateTime EndDate { get; }
		void SetSelectedDates(IList<DateTime> selectedDates, bool validate);
	}
	public interface INavigationService {
		void Select(IList<DateTime> selectedDates, bool validate);
		void Move(DateTime dateTime);
	}
	public interface IValueValidatingService {
		IList<DateTime> Validate(IList<DateTime> selectedDates);
	}
	public interface INavigationCallbackService {
		void Move(DateTime dateTime);
		void Select(IList<DateTime> selectedDates);
	}
	public interface IOptionsProviderService {
		DayOfWeek FirstDayOfWeek { get; }
		bool HighlightSpecialDates { set; }
		IList<DateTime> ExactWorkdays { get; }
		IList<DateTime> Holidays { get; }
		bool ScrollSelection { get; }
		IList<DayOfWeek> Workdays { get; }
		void Start();
		void Stop();
		event EventHandler OptionsChanged;
	}
	public class ValueEditingService : IValueEditingService {
		readonly DateNavigator navigator;
		readonly Func<Type, object> getService;
		IList<DateTime> selectedDates = new List<DateTime>();
		public ValueEditingService(DateNavigator navigator, Func<Type, object> getService) {
			this.navigator = navigator;
			this.getService = getService;
		}
		public DateTime FocusedDate { get { return selectedDates.Count > 0 ? selectedDates[0] : navigator.DisplayDate.Date; } }
		public IList<DateTime> SelectedDates { get { return selectedDates; } }
		public DateTime StartDate { get { return GetVisibleRange().Item1; } }
		public DateTime EndDate { get { return GetVisibleRange().Item2; } }
		public void SetSelectedDates(IList<DateTime> selectedDates, bool validate) {
			var validator = validate ? getService(typeof(IValueValidatingService)) as IValueValidatingService : null;
			this.selectedDates = validator != null ? validator.Validate(selectedDates) : selectedDates;
			var callback = getService(typeof(INavigationCallbackService)) as INavigationCallbackService;
			if(callback != null)
				callback.Select(this.selectedDates);
		}
		Tuple<DateTime, DateTime> GetVisibleRange() {
			DateTime start = DateTime.MinValue, end = DateTime.MinValue;
			navigator.CalculateVisibleDateRange(false, ref start, ref end);
			return Tuple.Create(start, end);
		}
	}
}
