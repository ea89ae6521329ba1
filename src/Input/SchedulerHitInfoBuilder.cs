/*
 * Specializes the generic hit-info builder for WPF FrameworkElements by supplying only the context
 * factory, which wraps the scheduler and hit point in a new SchedulerHitInfoBuilderContext on each
 * call.
 */
using System.Windows;

using DevExpress.Xpf.Scheduling;
using DevExpress.Xpf.Scheduling.Internal;

namespace DevExpress.Xpf.Scheduling.Input {
    public class SchedulerHitInfoBuilder : SchedulerHitInfoBuilderBase<SchedulerHitInfoCollection, FrameworkElement, SchedulerHitInfoBuilderContext> {
        protected override SchedulerHitInfoBuilderContext CreateContext(SchedulerControl scheduler, Point hitPoint) {
            return new SchedulerHitInfoBuilderContext(scheduler, hitPoint);
        }
    }
}
