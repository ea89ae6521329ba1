/*
 * Runs a WPF visual hit test over the scheduler at one point and lets a context collect the
 * results. Build creates a fresh context, walks the visual tree through the filter callback, and
 * returns the hit info that the context gathered.
 */
using System.Windows;
using System.Windows.Media;
using DevExpress.Xpf.Scheduling.Visual;

namespace DevExpress.Xpf.Scheduling.Input
{
    public abstract class SchedulerHitInfoBuilderBase<THitInfo, THitElement, TContext>
        where THitInfo : class
        where THitElement : FrameworkElement
        where TContext : SchedulerHitInfoBuilderContextBase<THitInfo, THitElement>
    {
        protected abstract TContext CreateContext(SchedulerControl scheduler, Point hitPoint);
        internal TContext Context { get; private set; }
        /// <summary>
        /// Context is replaced on every call and stays set afterward, so it always holds the state
        /// of the last build.
        /// </summary>
        public THitInfo Build(SchedulerControl scheduler, Point hitPoint)
        {
            Context = CreateContext(scheduler, hitPoint);
            BuildCore(scheduler);
            return Context.HitInfo;
        }
        protected HitTestFilterBehavior FilterCallback(DependencyObject target)
        {
            var visualElement = target as UIElement;
            // Non-UIElements and collapsed elements are skipped together with their whole subtree,
            // so hidden parts of the layout never produce hits.
            if (visualElement == null || visualElement.Visibility == Visibility.Collapsed)
                return HitTestFilterBehavior.ContinueSkipSelfAndChildren;
            // Every visible element the filter sees is passed to the context, not only the topmost
            // one.
            Context.Populate(visualElement);
            return HitTestFilterBehavior.Continue;
        }
        protected virtual void BuildCore(SchedulerControl scheduler)
        {
            // The result callback always returns Continue, so the walk never stops early. Results
            // are collected in the filter callback instead.
            VisualTreeHelper.HitTest(scheduler,
                (DependencyObject o) => FilterCallback(o),
                (HitTestResult r) => HitTestResultBehavior.Continue,
                Context.HitTestParameters);
        }
    }
}
