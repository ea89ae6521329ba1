/*
 * Finds the day-view scroll viewer under the mouse and decides whether the mouse sits in an edge
 * hot zone that should auto-scroll it. Initialize stores the viewer together with a runner and an
 * offset calculator for each Direction. TryCreateInfo then asks each calculator for a nonzero step
 * and wraps the first one found in an OfficeScrollInfo. Clear empties all three collections.
 * Initialize needs Clear before it is called again, because Dictionary.Add throws on a key that is
 * already present.
 */
using System.Collections.Generic;
using System.Windows;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.Panels;
using DevExpress.Xpf.Scheduling.Visual;

namespace DevExpress.Xpf.Scheduling.Input {
	internal class OfficeScrollInfoCalculator {
		readonly Dictionary<Direction, IOfficeScrollRunner> runners = new Dictionary<Direction, IOfficeScrollRunner>();
		readonly Dictionary<Direction, IOfficeScrollOffsetCalculator> offsetCalculators = new Dictionary<Direction, IOfficeScrollOffsetCalculator>();
		readonly List<SchedulerScrollViewer> scrollViewers = new List<SchedulerScrollViewer>();
		internal Dictionary<Direction, IOfficeScrollRunner> Runners { get { return runners; } }
		internal Dictionary<Direction, IOfficeScrollOffsetCalculator> OffsetCalculators { get { return offsetCalculators; } }
		internal List<SchedulerScrollViewer> ScrollViewers { get { return scrollViewers; } }
		/// <summary>
		/// Only a DayViewBase sets anything up. For any other view the cast gives null, the
		/// collections stay empty and TryCreateInfo returns null.
		/// </summary>
		public void Initialize(IViewBase view, Point mousePosition) {
			InitDayViewScrolling(view as DayViewBase, mousePosition);
		}
		public OfficeScrollInfo TryCreateInfo(SchedulerControl scheduler, Point mousePosition) {
			int count = scrollViewers.Count;
			for(int i = 0; i < count; i++) {
				SchedulerScrollViewer viewer = scrollViewers[i];
				// The cast relies on InitDayViewScrolling, which adds a viewer only when its
				// Content is a ScrollPanelPresenter.
				ScrollPanelPresenter presenter = (ScrollPanelPresenter)viewer.Content;
				// The mouse point arrives in scheduler coordinates and is moved into the
				// presenter's. A point outside the presenter's bounds skips that viewer.
				Point relativePosition = scheduler.TranslatePoint(mousePosition, presenter);
				if(!CheckValidRelativePosition(presenter, relativePosition))
					continue;
				foreach(Direction direction in offsetCalculators.Keys) {
					IOfficeScrollOffsetCalculator calculator = offsetCalculators[direction];
					// This first rules out a direction the viewer can't move in, such as Up when
					// the viewer is already at the top.
					if(CanCreateOffset(calculator, viewer)) {
						double offset = GetOffset(calculator, presenter, relativePosition);
						// Zero means the point is outside that calculator's hot zone, so the next
						// direction is tried.
						if(offset != 0)
							return new OfficeScrollInfo(viewer, direction, offset, runners[direction]);
					}
				}
			}
			// Null when no viewer has the point inside a hot zone that it can still scroll toward.
			return null;
		}
		public void Clear() {
			runners.Clear();
			scrollViewers.Clear();
			offsetCalculators.Clear();
		}
		#region viewDependent
		/// <summary>
		/// The virtual members in this region wrap each lookup and check, so a subclass can replace
		/// them.
		/// </summary>
		protected virtual DayViewControlBase TryGetDayViewControl(DayViewBase dayView, Point mousePosition) {
			return dayView.TryGetViewControl(mousePosition);
		}
		/// <summary>
		/// Both bounds are inclusive, so a point exactly on the presenter's edge still counts as
		/// inside.
		/// </summary>
		protected virtual bool CheckValidRelativePosition(ScrollPanelPresenter presenter, Point relativePosition) {
			return relativePosition.X >= 0 && relativePosition.X <= presenter.ActualWidth &&
					relativePosition.Y >= 0 && relativePosition.Y <= presenter.ActualHeight;
		}
		protected virtual SchedulerScrollViewer TryGetDayViewScrollViewer(DayViewControlBase viewControl) {
			return viewControl.ScrollViewer;
		}
		protected virtual double GetOffset(IOfficeScrollOffsetCalculator calculator, ScrollPanelPresenter presenter, Point relativePosition) {
			return calculator.CreateOffset(presenter, relativePosition);
		}
		protected virtual bool CanCreateOffset(IOfficeScrollOffsetCalculator calculator, SchedulerScrollViewer viewer) {
			return calculator.CanCreateOffset(viewer);
		}
		#endregion viewDependent
		#region DayView
		void InitDayViewScrolling(DayViewBase view, Point mousePosition) {
			if(view == null)
				return;
			DayViewControlBase viewControl = TryGetDayViewControl(view, mousePosition);
			if(viewControl == null)
				return;
			SchedulerScrollViewer viewer = TryGetDayViewScrollViewer(viewControl);
			// A viewer without a ScrollPanelPresenter as its content is rejected here, because
			// TryCreateInfo casts Content to that type.
			if(viewer == null || viewer.Content == null || !(viewer.Content is ScrollPanelPresenter))
				return;
			if(viewer != null) {
				// Both vertical directions use the same runner type. The sign of the step alone
				// decides between up and down.
				runners.Add(Direction.Up, new DayViewVerticalOfficeScrollRunner());
				runners.Add(Direction.Down, new DayViewVerticalOfficeScrollRunner());
				offsetCalculators.Add(Direction.Up, new OfficeScrollTopOffsetCalculator());
				offsetCalculators.Add(Direction.Down, new OfficeScrollBottomOffsetCalculator());
				scrollViewers.Add(viewer);
			}
		}
		#endregion DayView
	}
}
