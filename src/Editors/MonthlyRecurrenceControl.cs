/*
 * A control that exposes a monthly recurrence view model through the Data dependency property.
 * Each time its recurrence info changes to a non-null value, it builds a new view model from that
 * info and assigns it to Data.
 */
using DevExpress.Xpf.Scheduling.VisualData;
using System.Windows;
using System.Windows.Controls;
using DevExpress.XtraScheduler;
using DevExpress.Mvvm.UI.Native;

namespace DevExpress.Xpf.Scheduling.Editors {
    public class MonthlyRecurrenceControl : RecurrenceInfoControlBase {
        public static readonly DependencyProperty DataProperty;

        static MonthlyRecurrenceControl() {
            DependencyPropertyRegistrator<MonthlyRecurrenceControl>.New()
                .OverrideDefaultStyleKey()
                .Register(x => x.Data, out DataProperty, (VisualData.MonthlyRecurrenceViewModel)null);
        }

        public VisualData.MonthlyRecurrenceViewModel Data { get { return (VisualData.MonthlyRecurrenceViewModel)GetValue(DataProperty); } set { SetValue(DataProperty, value); } }

        protected override void OnRecurrenceInfoChanged(IRecurrenceInfo oldValue, IRecurrenceInfo newValue) {
            base.OnRecurrenceInfoChanged(oldValue, newValue);
            // A null new value leaves Data holding the view model that was built from the previous
            // recurrence info.
            if (newValue != null)
                Data = new VisualData.MonthlyRecurrenceViewModel(newValue);
        }
    }
}
