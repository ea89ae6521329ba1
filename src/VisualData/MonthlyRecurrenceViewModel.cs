/*
 * Exposes a recurrence's monthly settings for binding. Every property reads and writes the
 * IRecurrenceInfo passed in, so the view model holds no values of its own. Each setter raises
 * change notifications for the properties it affects.
 */
using DevExpress.Mvvm;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.VisualData {
	public class MonthlyRecurrenceViewModel : BindableBase {
		readonly IRecurrenceInfo recurrenceInfo;
		public MonthlyRecurrenceViewModel(IRecurrenceInfo recurrenceInfo) {
			this.recurrenceInfo = recurrenceInfo;
		}
		public bool IsDayNumber {
			// Day-number mode is the mode with no week of month.
			get { return recurrenceInfo.WeekOfMonth == WeekOfMonth.None; }
			set {
				if(value == IsDayNumber)
					return;
				// The other mode starts from the first week, or from the pattern's day of month.
				recurrenceInfo.WeekOfMonth = value ? WeekOfMonth.None : WeekOfMonth.First;
				// Switching to day-number mode takes the day from the pattern's start, so a start
				// on the 17th gives day 17.
				if(value)
					recurrenceInfo.DayNumber = recurrenceInfo.Start.Day;
				RaisePropertyChanged(() => IsDayNumber);
				RaisePropertyChanged(() => WeekOfMonth);
				RaisePropertyChanged(() => DayNumber);
			}
		}
		public int DayNumber {
			get { return recurrenceInfo.DayNumber; }
			set { recurrenceInfo.DayNumber = value; RaisePropertyChanged(() => DayNumber); }
		}
		public int Periodicity {
			get { return recurrenceInfo.Periodicity; }
			set { recurrenceInfo.Periodicity = value; RaisePropertyChanged(() => Periodicity); }
		}
		public WeekOfMonth WeekOfMonth {
			get { return recurrenceInfo.WeekOfMonth; }
			set {
				recurrenceInfo.WeekOfMonth = value;
				RaisePropertyChanged(() => WeekOfMonth);
				// Setting WeekOfMonth to None makes IsDayNumber true, which is why a second
				// notification is raised.
				RaisePropertyChanged(() => IsDayNumber);
			}
		}
		public WeekDays WeekDays {
			get { return recurrenceInfo.WeekDays; }
			set { recurrenceInfo.WeekDays = value; RaisePropertyChanged(() => WeekDays); }
		}
	}
}
