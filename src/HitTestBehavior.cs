/*
 * Defines an attached nullable SchedulerHitTestType property, with static get and set accessors,
 * so any DependencyObject can be tagged with a hit-test type; an untagged element reads back null.
 */
using System.Windows;

namespace DevExpress.Xpf.Scheduling {
    public static class HitTestBehavior {
        public static readonly DependencyProperty HitTestTypeProperty =
            DependencyProperty.RegisterAttached("HitTestType", typeof(SchedulerHitTestType?), typeof(HitTestBehavior), null);

        public static SchedulerHitTestType? GetHitTestType(DependencyObject obj) {
            return (SchedulerHitTestType?)obj.GetValue(HitTestTypeProperty);
        }
        public static void SetHitTestType(DependencyObject obj, SchedulerHitTestType? value) {
            obj.SetValue(HitTestTypeProperty, value);
        }
    }
}
