/*
 * Defines the hit-test results that the scheduler's builders produce. Each matched element yields
 * one record holding the hit point, the hit type, the element and its view model. The records are
 * gathered in a collection that keeps the order they were added in. ViewHitInfo carries only the
 * view control found under a point.
 */
using System.Collections.Generic;
using System.Collections;
using System.Windows;
using DevExpress.Xpf.Scheduling.Visual;

namespace DevExpress.Xpf.Scheduling {
	public interface ISchedulerHitInfo {
		Point HitPoint { get; }
		SchedulerHitTestType HitTestType { get; }
		FrameworkElement Element { get; }
		ISelectableInterval ViewModel { get; }
	}
}
namespace DevExpress.Xpf.Scheduling.Input {
	/// <summary>
	/// Filled by SchedulerHitInfoBuilderContext during a hit test. Code outside the assembly can
	/// only enumerate the items.
	/// </summary>
	public class SchedulerHitInfoCollection : IEnumerable<ISchedulerHitInfo> {
		readonly List<ISchedulerHitInfo> items = new List<ISchedulerHitInfo>();
		internal ISchedulerHitInfo this[int index] {
			get { return items[index]; }
		}
		internal int Count {
			get { return items.Count; }
		}
		/// <summary>
		/// Returns the first item, in insertion order, whose type shares any flag with the mask.
		/// Returns null when nothing matches or the collection is empty.
		/// </summary>
		internal ISchedulerHitInfo FindHitInfo(SchedulerHitTestType types) {
			var count = Count;
			for(int i = 0; i < count; i++) {
				var hitInfo = items[i];
				// This is a bitwise test, so a combined mask such as LayoutHitTestType matches any
				// one of its flags.
				if((hitInfo.HitTestType & types) != 0)
					return hitInfo;
			}
			return null;
		}
		internal void Add(ISchedulerHitInfo info) {
			items.Add(info);
		}
		public IEnumerator<ISchedulerHitInfo> GetEnumerator() {
			return items.GetEnumerator();
		}
		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}
	}
	/// <summary>
	/// ViewHitInfoBuilderContext overwrites Element for every element it visits, so Element ends up
	/// as the last lookup, which may be null.
	/// </summary>
	public class ViewHitInfo {
		public ViewControlBase Element { get; set; }
	}
    public class SchedulerHitInfo : ISchedulerHitInfo {
        /// <summary>
        /// Combines the layout-level hit types into one flag mask, ready to pass to FindHitInfo.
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
