/*
 * Day-view layout that works only on containers marked dirty. It snaps appointment intervals to
 * containers and to time-scale cells, and sends each appointment either to the all-day area or to
 * the timed area. The containers picked when intervals are requested are remembered and marked
 * processed once the layout is applied. That property must therefore be read before
 * ApplyLayoutContextProcessed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Internal {
	internal class DayViewLayoutContext : LayoutContextBase {
		List<ICellContainerViewModel> processedContainers;
		public DayViewLayoutContext(DayViewBase view) : base(view) {
		}
		DayViewBase DayView { get { return (DayViewBase)View; } }
		protected override IEnumerable<IntervalResourcePair> NewViewBasedIntervalResources {
			get {
				processedContainers = View.VisualData.AllCellContainers.Where(c => c.State == ContainerState.Dirty).ToList();
				return processedContainers.SelectMany(c => c.IntervalResources);
			}
		}
		// Timed and all-day containers may share start and end, so the AllDay flag is part of the key.
		protected override IEnumerable<TimeInterval> SnapAppointmentIntervalToCellContainers(TimeInterval interval) {
			if(View.VisualData == null)
				return Enumerable.Empty<TimeInterval>();
			return View.VisualData.AllCellContainers.Select(c => c.Interval)
				.Where(x => x.IntersectsWithExcludingBoundsEx(interval))
				.GroupBy(x => new { x.Start, x.End, x.AllDay })
				.Select(g => g.First())
				.ToList();
		}
		protected override IEnumerable<TimeInterval> SnapAppointmentIntervalToCells(TimeInterval interval) {
			TimeSpan step = DayView.TimeScale;
			// A zero or negative scale yields no cells, and it would also stop the loop below from
			// moving forward.
			if(step <= TimeSpan.Zero)
				yield break;
			foreach(TimeInterval container in View.InnerActualVisibleIntervals) {
				if(!container.IntersectsWithExcludingBoundsEx(interval))
					continue;
				TimeInterval part = container.Intersect(interval);
				// Cells align to the container start, not to the appointment. With 30-minute steps
				// and a container starting at 8:00, a part starting at 8:40 gives cells from 8:30,
				// and the last cell is cut at the container end.
				DateTime start = part.Start.Floor(step, container.Start);
				do {
					DateTime end = DateTimeHelper.AddTimeSpanWithoutOverfull(start, step);
					yield return new TimeInterval(start, end < container.End ? end : container.End);
					start = end;
				} while(start < part.End);
			}
		}
		protected override void ApplyLayoutContextProcessed() {
			processedContainers.ForEach(c => c.State = ContainerState.LayoutContextProcessed);
		}
		protected override IList<AppointmentItem> SelectAppointments(IEnumerable<AppointmentItem> appointments, TimeInterval interval, ResourceItem resource) {
			bool showAllDayArea = DayView.ShowAllDayArea;
			// An appointment goes to an all-day interval only when the all-day area is shown and
			// the appointment is all-day or at least a day long. With the area hidden, every
			// appointment goes to timed intervals.
			return base.SelectAppointments(appointments.Where(a => (showAllDayArea && IsAllDayAreaAppointment(a)) == interval.AllDay), interval, resource);
		}
		static bool IsAllDayAreaAppointment(AppointmentItem appointment) {
			return appointment.AllDay || appointment.Duration >= DateTimeHelper.DaySpan;
		}
	}
}
