/*
 * Holds the state of one hit-test pass and turns visited elements into results. The generic base
 * keeps the scheduler, the point and a result object created in its constructor. Populate is
 * called by the builder for each visible element and looks up the matching typed element by
 * walking up the visual tree. One subclass gathers typed hit records; the other keeps only the
 * enclosing view control.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Scheduling.Visual;

namespace DevExpress.Xpf.Scheduling.Input {
	public abstract class SchedulerHitInfoBuilderContextBase<THitInfo, THitElement> where THitInfo : class where THitElement : FrameworkElement {
		readonly SchedulerControl scheduler;
		readonly PointHitTestParameters hitTestParameters;
		readonly THitInfo hitInfo;
		protected SchedulerHitInfoBuilderContextBase(SchedulerControl scheduler, Point point) {
			this.scheduler = scheduler;
			this.hitTestParameters = new PointHitTestParameters(point);
			// CreateHitInfo is a virtual call made from the base constructor, so it runs before
			// the subclass constructor body. Neither subclass here reads its own state inside it.
			this.hitInfo = CreateHitInfo();
			this.HitPointInScheduler = point;
		}
		internal Point HitPointInScheduler { get; set; }
		internal SchedulerControl Scheduler { get { return scheduler; } }
		internal PointHitTestParameters HitTestParameters { get { return hitTestParameters; } }
		internal THitInfo HitInfo { get { return hitInfo; } }
		protected abstract THitInfo CreateHitInfo();
		internal abstract void Populate(UIElement visualElement);
		/// <summary>
		/// Tests the element itself first, then its visual parents, and returns the nearest one of
		/// type THitElement, or null.
		/// </summary>
		protected THitElement FindHitElement(UIElement visualHit) {
			return visualHit.Yield<DependencyObject>().Concat(LayoutTreeHelper.GetVisualParents(visualHit))
				.OfType<THitElement>().FirstOrDefault();
		}
	}
	public class SchedulerHitInfoBuilderContext : SchedulerHitInfoBuilderContextBase<SchedulerHitInfoCollection, FrameworkElement> {
		public SchedulerHitInfoBuilderContext(SchedulerControl scheduler, Point point) : base(scheduler, point) { }
		internal override void Populate(UIElement visualElement) {
			// Only elements that carry an attached hit-test type are recorded.
			var hitTestType = HitTestBehavior.GetHitTestType(visualElement);
			if (hitTestType == null)
				return;
			// The bounds check below uses this element, which may be the visited element itself or
			// one of its ancestors.
			var hitElement = FindHitElement(visualElement);
			if (hitElement == null)
				return;
			if (!CheckValidHitPoint(hitElement))
				return;
			Add(hitTestType.Value, hitElement, GetViewModel(hitElement));
		}
		ISelectableInterval GetViewModel(FrameworkElement hitElement) {
			// When the DataContext isn't an ISelectableInterval, the record gets
			// EmptySelectableInterval.Instance instead of null.
			return hitElement.DataContext as ISelectableInterval ?? EmptySelectableInterval.Instance;
		}
		protected virtual bool CheckValidHitPoint(FrameworkElement hitElement) {
			// The element's top-left corner is mapped into scheduler coordinates, and the hit must
			// fall within [0, width) by [0, height) of it. Example: an element at (100, 50) sized
			// 80×20 accepts a hit at (179, 60) and rejects one at (180, 60).
			var elementPointInScheduler = hitElement.TranslatePoint(new Point(), Scheduler);
			var deltaX = HitPointInScheduler.X - elementPointInScheduler.X;
			var deltaY = HitPointInScheduler.Y - elementPointInScheduler.Y;
			return deltaX >= 0f && deltaY >= 0f && deltaX < hitElement.ActualWidth && deltaY < hitElement.ActualHeight;
		}
		protected virtual void Add(SchedulerHitTestType hitTestType, FrameworkElement hitElement, ISelectableInterval viewModel) {
			var info = new SchedulerHitInfo(HitPointInScheduler, hitTestType, hitElement, viewModel);
			HitInfo.Add(info);
		}
		protected override SchedulerHitInfoCollection CreateHitInfo() {
			return new SchedulerHitInfoCollection();
		}
	}
	public class ViewHitInfoBuilderContext : SchedulerHitInfoBuilderContextBase<ViewHitInfo, ViewControlBase> {
		public ViewHitInfoBuilderContext(SchedulerControl scheduler, Point point) : base(scheduler, point) { }
		internal override void Populate(UIElement visualElement) {
			// Each visited element overwrites the result, so the last element visited decides it,
			// and the result may be null.
			HitInfo.Element = FindHitElement(visualElement);
		}
		protected override ViewHitInfo CreateHitInfo() {
			return new ViewHitInfo();
		}
	}
}
