/*
 * Supplies the view-control hit test. CreateContext gives Build a ViewHitInfoBuilderContext, so
 * the result is a ViewHitInfo holding the view control found under the point.
 */
using System.Windows;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Scheduling.Visual;

namespace DevExpress.Xpf.Scheduling.Input
{
    public class ViewHitInfoBuilder : SchedulerHitInfoBuilderBase<ViewHitInfo, ViewControlBase, ViewHitInfoBuilderContext>
    {
        protected override ViewHitInfoBuilderContext CreateContext(SchedulerControl scheduler, Point hitPoint)
        {
            return new ViewHitInfoBuilderContext(scheduler, hitPoint);
        }
    }
}
