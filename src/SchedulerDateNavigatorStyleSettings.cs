/*
 * Keeps a date navigator and a SchedulerControl in two-way sync. A navigator selection makes the
 * scheduler pick a view, and the scheduler's resulting visible days are written back as the
 * selection. The scheduler's VisibleIntervalsChanged event writes its days into the navigator the
 * same way. Both directions share one SchedulerLocker, so a write caused by one side is not echoed
 * back as a new change. Days that hold appointments in the navigator's visible range become
 * special dates, which a CustomizeSpecialDates handler may replace.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Utils;
using DevExpress.Xpf.Editors.DateNavigator;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
using Range = DevExpress.Mvvm.DateTimeRange;

namespace DevExpress.Xpf.Scheduling {
	public class SchedulerDateNavigatorStyleSettings : DateNavigatorStyleSettings {
		#region Fields

		public static readonly DependencyProperty SchedulerProperty;
		public static readonly DependencyProperty MaxSelectedConsecutiveWeeksProperty;
		public static readonly DependencyProperty MaxSelectedNonConsecutiveDatesProperty;

		/// <summary>
		/// The default limits are 6 weeks and 14 dates. A change to either limit re-runs the
		/// current selection through the navigation service so the new limit takes effect.
		/// </summary>
		static SchedulerDateNavigatorStyleSettings() {
			DependencyPropertyRegistrator<SchedulerDateNavigatorStyleSettings>.New()
			   .Register(x => x.Scheduler, out SchedulerProperty, null, (x, oldValue, newValue) => x.OnSchedulerChanged(oldValue, newValue))
			   .Register(x => x.MaxSelectedConsecutiveWeeks, out MaxSelectedConsecutiveWeeksProperty, 6, (x, oldValue, newValue) => x.OnMaxSelectedConsecutiveWeeksChanged(oldValue, newValue))
			   .Register(x => x.MaxSelectedNonConsecutiveDates, out MaxSelectedNonConsecutiveDatesProperty, 14, (x, oldValue, newValue) => x.OnMaxSelectedNonConsecutiveDatesChanged(oldValue, newValue));
		}

		/// <summary>
		/// This is the navigator range handled last by NavigatorVisibleDateRangeChanged, so
		/// repeated notifications for the same range are skipped.
		/// </summary>
		private TimeInterval lastActualVisibleInterval = TimeInterval.Empty;
		/// <summary>
		/// While true, days with appointments are passed to the navigator as special dates; while
		/// false, the special date list is empty.
		/// </summary>
		private bool boldAppointmentDates = true;
		/// <summary>
		/// This holds the collection last written by SetSelectedDates; the setter stores the
		/// reference as given.
		/// </summary>
		private IList<DateTime> lastSelectedDates = new ObservableCollection<DateTime>();

		/// <summary>
		/// These three services stay null until RegisterDefaultServices fills them, and most
		/// members below assume they are set.
		/// </summary>
		private IValueEditingService valueEditingService;
		private INavigationService navigationService;
		private IOptionsProviderService optionsProvider;
		private SchedulerLocker notificationLocker;

		#endregion

		#region Properties

		public SchedulerControl Scheduler {
			get { return (SchedulerControl)GetValue(SchedulerProperty); }
			set { SetValue(SchedulerProperty, value); }
		}

		public int MaxSelectedConsecutiveWeeks {
			get { return (int)GetValue(MaxSelectedConsecutiveWeeksProperty); }
			set { SetValue(MaxSelectedConsecutiveWeeksProperty, value); }
		}

		public int MaxSelectedNonConsecutiveDates {
			get { return (int)GetValue(MaxSelectedNonConsecutiveDatesProperty); }
			set { SetValue(MaxSelectedNonConsecutiveDatesProperty, value); }
		}

		internal DateNavigator DateNavigator { get { return Navigator; } }
		internal DateTime FocusedDate { get { return ValueEditingService.FocusedDate; } }
		internal IList<DateTime> LastSelectedDates {
			get {
				return lastSelectedDates;
			}
			set {
				lastSelectedDates = value;
			}
		}
		private IValueEditingService ValueEditingService { get { return valueEditingService; } }
		private INavigationService NavigationService { get { return navigationService; } }
		private IOptionsProviderService OptionsProvider { get { return optionsProvider; } }

		/// <summary>
		/// The locker is created lazily, so it exists even for calls that come before the services
		/// are registered.
		/// </summary>
		private SchedulerLocker NotificationLocker {
			get { return notificationLocker ?? (notificationLocker = new SchedulerLocker()); }
		}
		private TimeInterval LastActualVisibleInterval {
			get { return lastActualVisibleInterval; }
			set { lastActualVisibleInterval = value; }
		}

		#endregion

		#region Events

		/// <summary>
		/// A handler may replace SpecialDates on the args; leaving it null keeps the computed list.
		/// </summary>
		public event EventHandler<CustomizeSpecialDatesEventArgs> CustomizeSpecialDates;

		#endregion

		#region Internal properties

		/// <summary>
		/// Special dates are recomputed only when the value actually changes.
		/// </summary>
		internal bool BoldAppointmentDates {
			get { return boldAppointmentDates; }
			set {
				if(boldAppointmentDates == value) return;
				boldAppointmentDates = value;
				UpdateSpecialDates();
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// After PickView, the selection is replaced with the scheduler's own visible days, so the
		/// navigator shows what the scheduler chose rather than the raw pick. Any
		/// VisibleIntervalsChanged raised during PickView runs while the locker is held, so it does
		/// not write the dates a second time.
		/// </summary>
		public void SyncSchedulerWithNavigator(IList<DateTime> selectedDates) {
			if(selectedDates == null) return;
			NotificationLocker.DoLockedActionIfNotLocked(() => {
				Scheduler.PickView(selectedDates);
				SetSelectedDates(Internal.TimeIntervalCollectionHelper.ToDateTimeCollection(Scheduler.InnerVisibleIntervals));
			});
		}

		/// <summary>
		/// Ranges are compared by start and duration. While scrolling, and only when no sync is in
		/// progress, the scheduler is shifted so that the selection stays in view.
		/// </summary>
		public void NavigatorVisibleDateRangeChanged(bool isScrolling) {
			var curInterval = CalculateVisibleInterval();
			 if(curInterval.Start == LastActualVisibleInterval.Start && curInterval.Duration == LastActualVisibleInterval.Duration) return;
			LastActualVisibleInterval = curInterval;
			if(isScrolling && !NotificationLocker.IsLocked)
				EnsureSelectionVisible();
			UpdateSpecialDates();
		}

		protected internal T GetService<T>() {
			return (T)GetService(typeof(T));
		}
		/// <summary>
		/// Returns null while no service container exists.
		/// </summary>
		protected internal object GetService(Type serviceType) {
			if(ServiceContainer == null) return null;
			return ServiceContainer.GetService(serviceType);
		}

		/// <summary>
		/// The three cached fields must be assigned before OnSchedulerChanged runs here, because it
		/// calls OptionsProvider and SetSelectedDates, which use the other two services.
		/// </summary>
		protected override void RegisterDefaultServices() {
			base.RegisterDefaultServices();
			RegisterService(typeof(INavigationService), new SchedulerMultipleSelectionNavigationStrategy(Navigator));
			RegisterService(typeof(IValueValidatingService), new SchedulerValueValidatingService(this));
			RegisterService(typeof(INavigationCallbackService), new SchedulerNavigationCallbackService(this));
			valueEditingService = GetService<IValueEditingService>();
			RegisterService(typeof(IOptionsProviderService), new SchedulerOptionsProviderService(this));
			optionsProvider = GetService<IOptionsProviderService>();
			navigationService = GetService<INavigationService>();
			if(Scheduler != null)
				OnSchedulerChanged(null, Scheduler);
		}

		#endregion

		#region Event handlers

		/// <summary>
		/// The old scheduler is unsubscribed and its options provider stopped before the new one is
		/// wired. The new scheduler's current visible days then become the initial selection.
		/// </summary>
		private void OnSchedulerChanged(SchedulerControl oldValue, SchedulerControl newValue) {
			// Without a navigator there are no services yet; attaching to one wires the scheduler set before.
			if(Navigator == null) return;
			if(oldValue != null) {
				oldValue.VisibleIntervalsChanged -= VisibleIntervalsChanged;
				oldValue.AppointmentDatesChanged -= AppointmentDatesChanged;
				OptionsProvider.Stop();
			}
			if(newValue != null) {
				newValue.VisibleIntervalsChanged += VisibleIntervalsChanged;
				newValue.AppointmentDatesChanged += AppointmentDatesChanged;
				OptionsProvider.Start();
				if(newValue.InnerVisibleIntervals != null)
					SetSelectedDates(Internal.TimeIntervalCollectionHelper.ToDateTimeCollection(newValue.InnerVisibleIntervals));
			}
		}
		private void AppointmentDatesChanged(object sender, EventArgs e) {
			UpdateSpecialDates();
		}
		private void OnMaxSelectedConsecutiveWeeksChanged(int oldValue, int newValue) {
			if(oldValue == newValue) return;
			RefreshNavigator();
		}
		private void OnMaxSelectedNonConsecutiveDatesChanged(int oldValue, int newValue) {
			if(oldValue == newValue) return;
			RefreshNavigator();
		}
		/// <summary>
		/// Before services are registered there is nothing to refresh.
		/// </summary>
		private void RefreshNavigator() {
			if(NavigationService != null && ValueEditingService != null)
				NavigationService.Select(ValueEditingService.SelectedDates, true);
		}
		/// <summary>
		/// Skipped while the locker is held, which covers changes that SetSelectedDates or
		/// SyncSchedulerWithNavigator cause themselves.
		/// </summary>
		private void VisibleIntervalsChanged(object sender, VisibleIntervalsChangedEventArgs e) {
			NotificationLocker.DoLockedActionIfNotLocked(() => SetSelectedDates(e.VisibleDates));
		}

		#endregion

		/// <summary>
		/// An ObservableCollection is used as given, and any other sequence is copied. The
		/// navigator moves to the first date so the selection is in view. The whole step runs
		/// locked, so navigator callbacks it triggers don't push the dates back into the scheduler.
		/// </summary>
		private void SetSelectedDates(IEnumerable<DateTime> dates) {
			NotificationLocker.DoLockedAction(() => {
				var observable = dates as ObservableCollection<DateTime>;
				if(observable == null)
					observable = new ObservableCollection<DateTime>(dates);
				ValueEditingService.SetSelectedDates(observable, true);
				if(observable.Count > 0)
					NavigationService.Move(observable.First());
				LastSelectedDates = observable;
			});
		}
		private void UpdateSpecialDates() {
			var specialDates = CreateSpecialDates();
			Navigator.SpecialDates = RaiseCustomizeSpecialDates(specialDates);
		}
		private IList<DateTime> RaiseCustomizeSpecialDates(IList<DateTime> specialDates) {
			if(CustomizeSpecialDates == null) return specialDates;
			var args = new CustomizeSpecialDatesEventArgs(specialDates);
			CustomizeSpecialDates(this, args);
			return args.SpecialDates != null ? args.SpecialDates : specialDates;
		}
		private ObservableCollection<DateTime> CreateSpecialDates() {
			ObservableCollection<DateTime> result = new ObservableCollection<DateTime>();
			if(!BoldAppointmentDates)
				return result;
			DateCollection dates = GetAppointmentDates(CalculateVisibleInterval());
			int count = dates.Count;
			for(int i = 0; i < count; i++)
				result.Add(dates[i]);
			return result;
		}
		/// <summary>
		/// Appointments are taken as sorted by start. addedUntil marks the end of days already added, so
		/// overlapping appointments don't add a day twice and the loop stops once the visible end
		/// is reached.
		/// </summary>
		private DateCollection GetAppointmentDates(TimeInterval interval) {
			DateCollection dates = new DateCollection(64, DXCollectionUniquenessProviderType.MaximizePerformance);
			if(Scheduler == null)
				return dates;
			var appointments = Scheduler.GetAppointments(new Range(interval.Start, interval.End));
			DateTime addedUntil = interval.Start;
			foreach(Appointment appt in appointments) {
				// Appointment ends are rounded up to whole days unless they fall exactly on
				// midnight. For example, Mon 9:00 to Tue 11:00 becomes [Mon, Wed), which marks Mon
				// and Tue. Mon 9:00 to Wed 0:00 becomes [Mon, Wed), which marks the same two days.
				TimeInterval intervalUI = new TimeIntervalWrapper(new TimeInterval(appt.Start.Date, appt.End.TimeOfDay == TimeSpan.Zero ? appt.End : appt.End.Date.AddDays(1)));
				// Continuing that example, a second appointment Tue 8:00 to 9:00 becomes [Tue,
				// Wed). Since addedUntil is already Wed, start is Wed and nothing is added.
				// Because addedUntil only moves forward, it never moves back.
				if(addedUntil > intervalUI.End) continue;
				DateTime start = DateTimeHelper.Max(addedUntil, intervalUI.Start);
				// Days are clipped to the visible end, so long appointments add no days past the
				// navigator range.
				for(DateTime d = start, finish = DateTimeHelper.Min(interval.End, intervalUI.End); d < finish; d = d.AddDays(1))
					dates.Add(d);
				addedUntil = intervalUI.End;
				if(addedUntil >= interval.End) break;
			}
			return dates;
		}
		private TimeInterval CalculateVisibleInterval() {
			if(Navigator == null) return TimeInterval.Empty;
			DateTime start = DateTime.MinValue, end = DateTime.MinValue;
			Navigator.CalculateVisibleDateRange(false, ref start, ref end);
			return new TimeInterval(start, end);
		}
		private void EnsureSelectionVisible() {
			if(IsSelectionInvisible())
				ShiftSelectionToVisibleArea();
		}
		/// <summary>
		/// The selection counts as visible if the editing service's range holds it fully, or if
		/// that range overlaps it and the navigator's visible range holds it. With nothing
		/// selected, the bounds fall back to the editing range itself, so the result is false.
		/// </summary>
		private bool IsSelectionInvisible() {
			var selection = new TimeInterval(GetFirstSelectedDate(), GetLastSelectedDate());
			var editingServiceInterval = new TimeInterval(ValueEditingService.StartDate, ValueEditingService.EndDate);
			if(editingServiceInterval.Contains(selection))
				return false;
			var visibleInterval = CalculateVisibleInterval();
			bool includedByVisibleInterval = visibleInterval.Contains(selection);
			bool intersectedByEditingService = editingServiceInterval.IntersectsWith(selection);
			if(intersectedByEditingService && includedByVisibleInterval)
				return false;
			return true;
		}
		/// <summary>
		/// SelectedDates is taken as ordered, so its first and last items serve as the selection
		/// bounds.
		/// </summary>
		private DateTime GetFirstSelectedDate() {
			IList<DateTime> dates = ValueEditingService.SelectedDates;
			if(dates == null || dates.Count == 0)
				return ValueEditingService.StartDate;
			return dates[0];
		}
		private DateTime GetLastSelectedDate() {
			IList<DateTime> dates = ValueEditingService.SelectedDates;
			if(dates == null || dates.Count == 0)
				return ValueEditingService.EndDate;
			return dates[dates.Count - 1];
		}
		/// <summary>
		/// When the selection lies entirely after the editing range, the offsets are editing end
		/// minus selection start, which moves back. When it lies entirely before, they are editing
		/// start minus selection end, which moves forward. Years and months are subtracted
		/// separately: for a selection in January and an editing end in the previous November, the
		/// offsets are -1 year and +10 months, a net of -2 months. Otherwise both offsets stay
		/// zero.
		/// </summary>
		private void ShiftSelectionToVisibleArea() {
			DateTime editingStartDate = ValueEditingService.StartDate;
			DateTime editingEndDate = ValueEditingService.EndDate;
			DateTime selectionStartDate = GetFirstSelectedDate();
			DateTime selectionEndDate = GetLastSelectedDate();
			int yearOffset = 0;
			int monthOffset = 0;
			bool isSelectionAfterEditingInterval = editingStartDate > selectionEndDate;
			bool isSelectionBeforeEditingInterval = editingEndDate < selectionStartDate;
			if(isSelectionBeforeEditingInterval && !isSelectionAfterEditingInterval) {
				yearOffset = editingEndDate.Year - selectionStartDate.Year;
				monthOffset = editingEndDate.Month - selectionStartDate.Month;
			} else if(!isSelectionBeforeEditingInterval) {
				if(isSelectionAfterEditingInterval) {
					yearOffset = editingStartDate.Year - selectionEndDate.Year;
					monthOffset = editingStartDate.Month - selectionEndDate.Month;
				}
			}
			ShiftVisibleIntervals(yearOffset, monthOffset, 0);
		}
		/// <summary>
		/// A clone of the visible intervals is shifted and handed to the active view, which leaves
		/// the scheduler's own collection untouched.
		/// </summary>
		private void ShiftVisibleIntervals(int yearOffset, int monthOffset, int daysOffset) {
			if(Scheduler == null) return;
			TimeSpan intervalsOffset = CalculateVisibleIntervalsOffset(yearOffset, monthOffset, daysOffset);
			if(Scheduler == null || intervalsOffset == TimeSpan.Zero) return;
			TimeIntervalCollection intervalsCopy = (TimeIntervalCollection)Scheduler.InnerVisibleIntervals.Clone();
			intervalsCopy.Shift(intervalsOffset);
			Scheduler.ActiveView.UpdateVisibleIntervals(Internal.TimeIntervalCollectionHelper.ToDateTimeCollection(intervalsCopy));
		}
		private TimeSpan CalculateVisibleIntervalsOffset(int yearOffset, int monthOffset, int daysOffset) {
			// The checks use exact types, so a subclass of these views falls through to the
			// generic branch, which shifts Scheduler.Start.
			if(Scheduler.ActiveView.GetType() == typeof(MonthView)) return CalculateMonthViewVisibleIntervalsOffset(yearOffset, monthOffset, daysOffset);
			if(Scheduler.ActiveView.GetType() == typeof(WeekView) || Scheduler.ActiveView.GetType() == typeof(WorkWeekView)) return CalculateWeekViewVisibleIntervalsOffset(yearOffset, monthOffset, daysOffset);
			DateTime oldTime = Scheduler.Start;
			DateTime newTime = UpdateDateTime(oldTime, yearOffset, monthOffset, daysOffset);
			return GetValidOffset(newTime - oldTime);
		}
		/// <summary>
		/// The end of the current intervals is shifted, then snapped to the first of its month.
		/// When moving back or not at all, it is also snapped to the start of that week. The offset
		/// is measured from the old start.
		/// </summary>
		private TimeSpan CalculateMonthViewVisibleIntervalsOffset(int yearOffset, int monthOffset, int daysOffset) {
			TimeIntervalCollection oldIntervals = Scheduler.InnerVisibleIntervals;
			DateTime newEnd = oldIntervals.End;
			newEnd = UpdateDateTime(newEnd, yearOffset, monthOffset, daysOffset);
			newEnd = new DateTime(newEnd.Year, newEnd.Month, 1);
			if(monthOffset <= 0) newEnd = DateTimeHelper.GetStartOfWeekUI(newEnd, Scheduler.FirstDayOfWeek);
			return GetValidOffset(newEnd - oldIntervals.Start);
		}
		/// <summary>
		/// When moving forward, if the visible weeks span two months within the same year, one
		/// extra month is added. The new start is then snapped to the scheduler's first day of
		/// week.
		/// </summary>
		private TimeSpan CalculateWeekViewVisibleIntervalsOffset(int yearOffset, int monthOffset, int daysOffset) {
			TimeIntervalCollection oldIntervals = Scheduler.InnerVisibleIntervals;
			DateTime oldStart = oldIntervals.Start;
			DateTime newStart = oldStart;
			if(monthOffset > 0) {
				if(newStart.Month != oldIntervals.End.AddDays(-1).Month && yearOffset == 0)
					monthOffset++;
			}
			newStart = UpdateDateTime(newStart, yearOffset, monthOffset, daysOffset);
			newStart = DateTimeHelper.GetStartOfWeekUI(newStart, Scheduler.FirstDayOfWeek);
			return GetValidOffset(newStart - oldStart);
		}
		private DateTime UpdateDateTime(DateTime dateTime, int yearOffset, int monthOffset, int daysOffset) {
			dateTime = dateTime.AddYears(yearOffset);
			dateTime = dateTime.AddMonths(monthOffset);
			dateTime = dateTime.AddDays(daysOffset);
			return dateTime;
		}
		/// <summary>
		/// Day and timeline views use the exact offset. Other views truncate it to whole weeks
		/// toward zero, because % keeps the sign: 10 days becomes 7, and -10 days becomes -7.
		/// </summary>
		private TimeSpan GetValidOffset(TimeSpan offset) {
			if(Scheduler.ActiveView.GetType() == typeof(DayView) || Scheduler.ActiveView.GetType() == typeof(TimelineView))
				return offset;
			long offsetRemainder = offset.Ticks % DateTimeHelper.WeekSpan.Ticks;
			if(offsetRemainder != 0)
				return new TimeSpan(offset.Ticks - offsetRemainder);
			return offset;
		}
	}
}
