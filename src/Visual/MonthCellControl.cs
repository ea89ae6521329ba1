using System.Globalization;
using System.Windows;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class MonthCellControl : CellControl {
		public static readonly DependencyProperty DateStringProperty;
		static readonly DependencyPropertyKey DateStringPropertyKey;
		static MonthCellControl() {
			DefaultStyleKeyProperty.OverrideMetadata(typeof(MonthCellControl), new FrameworkPropertyMetadata(typeof(MonthCellControl)));
			DateStringPropertyKey = DependencyProperty.RegisterReadOnly("DateString", typeof(string), typeof(MonthCellControl), new FrameworkPropertyMetadata(null));
			DateStringProperty = DateStringPropertyKey.DependencyProperty;
		}
		public string DateString {
			get { return (string)GetValue(DateStringProperty); }
			private set { SetValue(DateStringPropertyKey, value); }
		}
		public event DependencyPropertyChangedEventHandler DependencyPropertyChanged;
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
			base.OnPropertyChanged(e);
			if(DependencyPropertyChanged != null)
				DependencyPropertyChanged(this, e);
		}
		protected override void Setup() {
			base.Setup();
			MonthCellViewModel cell = ViewModel as MonthCellViewModel;
			if(cell == null) {
				DateString = null;
				return;
			}
			// The first day of a month also names the month, as in "Mar 1".
			DateString = cell.IsFirstDayOfMonth ? cell.Date.ToString("MMM d", CultureInfo.CurrentCulture) : cell.Date.Day.ToString(CultureInfo.CurrentCulture);
		}
	}
}
