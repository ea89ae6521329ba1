using DevExpress.Xpf.Scheduling;
using System.Windows;

namespace DevExpress.Xpf.Scheduling.Input {
    /// <summary>
    /// Result of a hit test: the point, its kind, and the element and interval view model under the
    /// pointer.
    /// </summary>
    public class SchedulerHitInfo : ISchedulerHitInfo {
        /// <summary>
        /// Flags that count as layout hits: interval, header, date time area and resource.
        /// </summary>
        internal const SchedulerHitTestType LayoutHitTestType = SchedulerHitTestType.Interval | SchedulerHitTestType.Header | SchedulerHitTestType.DateTimeArea | SchedulerHitTestType.Resource;
        Point hitPoint;
        SchedulerHitTestType hitTestType;
        FrameworkElement element;
        ISelectableInterval viewModel;

        public SchedulerHitInfo(Point hitPoint, SchedulerHitTestType hitTestType,
            FrameworkElement element, ISelectableInterval viewModel) {
            this.hitPoint = hitPoint;
            this.hitTestType = hitTestType;
            this.element = element;
            this.viewModel = viewModel;
        }
        public Point HitPoint { get { return hitPoint; } }
        public SchedulerHitTestType HitTestType { get { return hitTestType; } }
        public FrameworkElement Element { get { return element; } }
        public ISelectableInterval ViewModel { get { return viewModel; } }
    }
}
