/*
 * Keeps the dates a day view shows (Days), its DayCount and the scheduler's Start in step, and
 * turns those dates into one-day visible intervals. Changes arrive from navigation, from setting
 * DayCount, from replacing Days or editing it in place, and from the scheduler pushing a new start
 * or day list. Paths that set Days together with Start or DayCount do so under Locker instances,
 * so the property callbacks they trigger skip repeating the same rebuild. With a limit interval,
 * navigation and coercion go through DayLimitIntervalCalculator to keep the days inside it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;
namespace DevExpress.Xpf.Scheduling
{
	public class DayView : DayViewBase
	{
		/// <summary>
		/// Defaults to 1; a change rebuilds Days as a continuous run of days starting at the
		/// scheduler's Start.
		/// </summary>
		public static readonly DependencyProperty DayCountProperty;

		/// <summary>
		/// Registered with a null default; the constructor replaces it with an empty observable
		/// collection.
		/// </summary>
		public static readonly DependencyProperty DaysProperty;

		static DayView()
		{
			DependencyPropertyRegistrator<DayView>.New().OverrideDefaultStyleKey().Register((DayView x) => x.DayCount, out DayCountProperty, 1, delegate(DayView x, int oldValue, int newValue)
			{
				x.OnDayCountChanged(oldValue, newValue);
			}, null).Register((DayView x) => x.Days, out DaysProperty, null, delegate(DayView x, IEnumerable<DateTime> oldValue, IEnumerable<DateTime> newValue)
			{
				x.OnDaysChanged(oldValue, newValue);
			}, null);
		}

		/// <summary>
		/// Held while this class writes Days itself; handlers that use DoLockedActionIfNotLocked on
		/// it then skip their own Days rebuild.
		/// </summary>
		private Locker daysChangedLocker = new Locker();

		private Locker dayCountChangedLocker = new Locker();

		public int DayCount
		{
			get
			{
				return (int)GetValue(DayCountProperty);
			}
			set
			{
				SetValue(DayCountProperty, value);
			}
		}

		public IEnumerable<DateTime> Days
		{
			get
			{
				return (IEnumerable<DateTime>)GetValue(DaysProperty);
			}
			set
			{
				SetValue(DaysProperty, value);
			}
		}

		public DayView()
		{
			// An empty list makes GetActualDays fall back to the start date alone.
			Days = new ObservableCollection<DateTime>();
		}

		public override void NavigateForward()
		{
			NavigateCore(DayViewDaysCalculator.CreateNextDays(Days));
		}

		public override void NavigateBackward()
		{
			NavigateCore(DayViewDaysCalculator.CreatePrevDays(Days));
		}

		private void NavigateCore(ObservableCollection<DateTime> newDays)
		{
			if (!base.Scheduler.HasLimitInterval)
			{
				// With no limit interval the move is free; cell selection shifts by the same
				// whole days as the first visible day, e.g. from the 3rd to the 10th shifts
				// selection by 7 days.
				SetDaysAndShiftCellSelection(newDays, newDays[0] - base.Scheduler.VisibleIntervals[0].Start.Date);
				return;
			}
			// A shifted day set inside the limits moves straight there; otherwise the move happens
			// only if the set straddles the limit start, and then it is slid to begin on that
			// start. Any other case leaves the view unchanged.
			DayLimitIntervalCalculator dayLimitIntervalCalculator = new DayLimitIntervalCalculator(this);
			if (dayLimitIntervalCalculator.CheckValidDays(newDays))
			{
				SetDaysAndUpdateCellSelection(newDays, dayLimitIntervalCalculator.CreateShiftedSelectedRange(newDays[0]));
				return;
			}
			DateTime date = base.Scheduler.LimitInterval.Start.Date;
			// Example: with the limit starting on the 5th, new days 3rd to 9th straddle it and are
			// shifted to begin on the 5th.
			if (newDays[0] < date && newDays[newDays.Count - 1] >= date)
			{
				newDays = DayViewDaysCalculator.CreateShiftedDays(newDays, date);
				SetDaysAndUpdateCellSelection(newDays, dayLimitIntervalCalculator.CreateShiftedSelectedRange(newDays[0]));
			}
		}

		private void SetDaysAndShiftCellSelection(IEnumerable<DateTime> newDays, TimeSpan shiftSelection)
		{
			// Days and the selection change inside one ActionQueue batch with the
			// selection-intersection lock held, so both updates are applied as a unit.
			base.Scheduler.ActionQueue.Batch(delegate
			{
				using (LockSelectionIntersectionWithVisibleInterval())
				{
					Days = newDays;
					base.Scheduler.ShiftCellSelection(shiftSelection);
				}
			});
		}

		private void SetDaysAndUpdateCellSelection(IEnumerable<DateTime> newDays, DateTimeRange selection)
		{
			base.Scheduler.ActionQueue.Batch(delegate
			{
				using (LockSelectionIntersectionWithVisibleInterval())
				{
					Days = newDays;
					base.Scheduler.UpdateCellSelection(selection);
				}
			});
		}

		protected internal override void OnStartChanged(DateTime start)
		{
			base.OnStartChanged(start);
			daysChangedLocker.DoLockedAction(delegate
			{
				Days = CreateDays(start);
			});
		}

		/// <summary>
		/// With a limit interval the calculator's own Days are used as they are; otherwise the
		/// current day pattern is moved to begin on start's date.
		/// </summary>
		private IEnumerable<DateTime> CreateDays(DateTime start)
		{
			if (base.Scheduler.HasLimitInterval)
			{
				return ((DayLimitIntervalCalculator)base.Scheduler.LimitIntervalCalculator).Days;
			}
			return DayViewDaysCalculator.CreateShiftedDays(Days, start.Date);
		}

		protected internal override TimeIntervalCollection CalculateVisibleInterval(DateTime start)
		{
			TimeIntervalCollection timeIntervalCollection = CreateInnerVisibleIntervals();
			IEnumerable<DateTime> actualDays = GetActualDays(start);
			foreach (DateTime day in actualDays)
			{
				DateTime date = day.Date;
				// The last representable day ends at DateTime.MaxValue, because AddDays(1) on it
				// would throw ArgumentOutOfRangeException.
				DateTime end = (!(date == System.DateTime.MaxValue.Date)) ? day.AddDays(1.0) : System.DateTime.MaxValue;
				timeIntervalCollection.Add(new TimeInterval(day, end));
			}
			return timeIntervalCollection;
		}

		/// <summary>
		/// Days changes only when the calculator returns a list and, under a limit interval, that
		/// list passes CheckValidDays; otherwise the view stays put.
		/// </summary>
		internal override void NavigateNextInterval()
		{
			IEnumerable<DateTime> actualDays = GetActualDays(base.Scheduler.Start);
			ObservableCollection<DateTime> newDays = DayViewDaysCalculator.TryShiftToNextDay(actualDays);
			if (actualDays != null)
			{
				if (base.Scheduler.HasLimitInterval)
				{
					if (newDays != null && CheckValidDays(newDays))
					{
						Days = newDays;
					}
				}
				else if (newDays != null)
				{
					Days = newDays;
				}
			}
		}

		/// <summary>
		/// Expects a non-empty list ordered first to last. Example: a limit ending at midnight on
		/// the 10th gives a cutoff one tick earlier on the 9th, so a last day of the 9th passes and
		/// the 10th fails.
		/// </summary>
		private bool CheckValidDays(IList<DateTime> days)
		{
			DateTimeRange limitInterval = base.Scheduler.LimitInterval;
			if (days[0] >= limitInterval.Start)
			{
				return days[days.Count - 1] < limitInterval.End.AddTicks(-1L);
			}
			return false;
		}

		internal override void NavigatePrevInterval()
		{
			IEnumerable<DateTime> actualDays = GetActualDays(base.Scheduler.Start);
			ObservableCollection<DateTime> newDays = DayViewDaysCalculator.TryShiftToPrevDay(actualDays);
			if (actualDays != null)
			{
				if (base.Scheduler.HasLimitInterval)
				{
					if (newDays != null && CheckValidDays(newDays))
					{
						Days = newDays;
					}
				}
				else if (newDays != null)
				{
					Days = newDays;
				}
			}
		}

		internal override ILimitIntervalCalculator CreateLimitIntervalCalculator()
		{
			return new DayLimitIntervalCalculator(this);
		}

		/// <summary>
		/// Unlike the start-based overload, the given days are used as they come, with no dropping
		/// of the time of day, no removal of duplicates and no sorting.
		/// </summary>
		protected internal override TimeIntervalCollection CalculateVisibleInterval(IList<DateTime> days, DateTime start)
		{
			TimeIntervalCollection timeIntervalCollection = CreateInnerVisibleIntervals();
			using (IEnumerator<DateTime> enumerator = days.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					DateTime current = enumerator.Current;
					timeIntervalCollection.Add(new TimeInterval(current, TimeSpan.FromDays(1.0)));
				}
				return timeIntervalCollection;
			}
		}

		/// <summary>
		/// A non-empty list from the scheduler becomes a copied Days, with Start set to its
		/// earliest day and DayCount to its count. The intervals are recomputed and the change
		/// queued even for an empty list or during a Days update.
		/// </summary>
		protected internal override void UpdateVisibleIntervals(IList<DateTime> days)
		{
			daysChangedLocker.DoLockedActionIfNotLocked(delegate
			{
				if (days.Count > 0)
				{
					Days = DayViewDaysCalculator.CopyFrom(days);
					base.Scheduler.StartChangedLocker.DoLockedAction(delegate
					{
						base.Scheduler.Start = Days.Min();
					});
					dayCountChangedLocker.DoLockedAction(delegate
					{
						DayCount = Days.Count();
					});
				}
			});
			UpdateVisibleIntervalsOnly();
			QueueOrRunApplyChanges(SchedulerChangeType.VisibleIntervalsChanged);
		}

		protected override void InitVisibleIntervals()
		{
			// Days is rebuilt from Start and DayCount before base initialization, so the intervals
			// computed from it match.
			daysChangedLocker.DoLockedAction(delegate
			{
				Days = DayViewDaysCalculator.CreateContinuousDays(base.Scheduler.Start, DayCount);
			});
			base.InitVisibleIntervals();
		}

		/// <summary>
		/// Example: {10th 14:00, 9th, 10th} gives {9th, 10th}, with times dropped, duplicates
		/// removed and dates in ascending order.
		/// </summary>
		private IEnumerable<DateTime> GetActualDays(DateTime start)
		{
			return (Days == null || Days.Count() == 0) ? start.Date.Yield() : Days.Select((DateTime x) => x.Date).Distinct().OrderBy((DateTime x) => x);
		}

		/// <summary>
		/// If the calculator returns a different count than requested, DayCount is written back.
		/// That re-enters this handler, and because daysChangedLocker is still held there the
		/// rebuild is skipped and only the interval update runs.
		/// </summary>
		private void OnDayCountChanged(int oldValue, int newValue)
		{
			dayCountChangedLocker.DoLockedAction(delegate
			{
				daysChangedLocker.DoLockedActionIfNotLocked(delegate
				{
					ObservableCollection<DateTime> newDays = DayViewDaysCalculator.CreateContinuousDays(base.Scheduler.Start, DayCount);
					Days = newDays;
					int count = newDays.Count;
					if (newValue != count)
					{
						DayCount = count;
					}
				});
				Update(UpdateActions.UpdateIntervals);
				QueueOrRunApplyChanges(SchedulerChangeType.VisibleIntervalsChanged);
			});
		}

		/// <summary>
		/// Moves the CollectionChanged subscription to the new collection so in-place edits are
		/// tracked and the old list no longer calls back, then runs the same sync as an edit.
		/// </summary>
		private void OnDaysChanged(object oldValue, object newValue)
		{
			INotifyCollectionChanged oldCollection = oldValue as INotifyCollectionChanged;
			INotifyCollectionChanged newCollection = newValue as INotifyCollectionChanged;
			if (oldCollection != null)
			{
				oldCollection.CollectionChanged -= OnDaysCollectionChanged;
			}
			if (newCollection != null)
			{
				newCollection.CollectionChanged += OnDaysCollectionChanged;
			}
			OnDaysCollectionChangedCore();
		}

		private void OnDaysCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			OnDaysCollectionChangedCore();
		}

		/// <summary>
		/// Does nothing until a Scheduler is attached. Assigning Days here re-enters OnDaysChanged,
		/// but the held daysChangedLocker makes that nested sync skip.
		/// </summary>
		private void OnDaysCollectionChangedCore()
		{
			if (!(base.Scheduler == null))
			{
				daysChangedLocker.DoLockedActionIfNotLocked(delegate
				{
					if (base.Scheduler.HasLimitInterval)
					{
						Days = new DayLimitIntervalCalculator(this).CoerceDays(Days);
					}
					else if (Days == null || Days.Count() < 1)
					{
						Days = new ObservableCollection<DateTime>(base.Scheduler.Start.Yield());
					}
					base.Scheduler.StartChangedLocker.DoLockedAction(delegate
					{
						base.Scheduler.Start = Days.Min();
					});
					dayCountChangedLocker.DoLockedAction(delegate
					{
						DayCount = Days.Count();
					});
					Update(UpdateActions.UpdateIntervals);
					QueueOrRunApplyChanges(SchedulerChangeType.VisibleIntervalsChanged);
				});
			}
		}
	}
}
