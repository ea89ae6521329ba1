/*
 * Layout context for the month view. Reading NewViewBasedIntervalResources records the dirty cell
 * containers, and ApplyLayoutContextProcessed later marks exactly those as processed. The property
 * must therefore be read before that method, or processedContainers is still null. Appointments
 * snap to whole visible intervals for containers and to one-day steps for cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Internal {
	internal class MonthViewLayoutContext : LayoutContextBase {
		#region Fields
		List<ICellContainerViewModel> processedContainers;
		#endregion
		public MonthViewLayoutContext(MonthView view) : base(view) {
		}
		protected override IEnumerable<IntervalResourcePair> NewViewBasedIntervalResources {
			get {
				// Each read replaces the stored list, so only the containers from the last read
				// are marked later.
				processedContainers = View.VisualData.AllCellContainers.Where(c => c.State == ContainerState.Dirty).ToList();
				return processedContainers.SelectMany(c => c.IntervalResources);
			}
		}
		#region layout calcs
		/// <summary>
		/// Yields each visible view interval that overlaps the appointment according to
		/// IntersectsWithExcludingBoundsEx.
		/// </summary>
		protected override IEnumerable<TimeInterval> SnapAppointmentIntervalToCellContainers(TimeInterval interval) {
			foreach (TimeInterval viewInterval in View.InnerActualVisibleIntervals) {
				if (viewInterval.IntersectsWithExcludingBoundsEx(interval))
					yield return viewInterval;
			}
		}
		/// <summary>
		/// Clips the interval to the view's visible time and yields one-day slots from the clipped
		/// start. For example, Mon 14:00 to Wed 10:00 gives slots starting Mon 14:00 and Tue 14:00,
		/// each one day long.
		/// </summary>
		protected override IEnumerable<TimeInterval> SnapAppointmentIntervalToCells(TimeInterval interval) {
			TimeInterval viewInterval = GetViewActualVisibleTime();
			TimeInterval actualInterval = viewInterval.Intersect(interval);
			TimeSpan duration = TimeSpan.FromDays(1);
			DateTime time = actualInterval.Start;
			while (time < actualInterval.End) {
				yield return new TimeInterval(time, duration);
				time += duration;
			}
		}
		#endregion
		protected override void ApplyLayoutContextProcessed() {
			processedContainers.ForEach(c => c.State = ContainerState.LayoutContextProcessed);
		}
	}
}
