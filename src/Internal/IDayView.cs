/*
 * Extends IViewBase with day-view settings: time scale step, cell snapping, minimum heights,
 * all-day area, visible intervals and time, rulers, time indicator and marker visibility,
 * appointment selection, the top row time and work time, including work times for one interval and
 * resource.
 */
using System;
using System.Collections.Generic;
using DevExpress.Mvvm;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Internal {
	public interface IDayView : IViewBase {
		TimeSpan TimeScale { get; }
		SnapToCellsMode SnapToCellsMode { get; }
		double AppointmentMinHeight { get; }
		double CellMinHeight { get; }
		bool ShowAllDayArea { get; }
		IList<TimeInterval> ActualVisibleIntervals { get; }
		TimeSpanRange ActualVisibleTime { get; }
		TimeRulerCollection TimeRulers { get; }
		DevExpress.XtraScheduler.TimeIndicatorVisibility TimeIndicatorVisibility { get; }
		DevExpress.XtraScheduler.TimeMarkerVisibility TimeMarkerVisibility { get; }
		bool AreAppointmentsSelected { get; }
		TimeSpan TopRowTime { get; }
		/// <summary>
		/// TopRowTime is read-only, so this method is the only way this contract offers to change
		/// it.
		/// </summary>
		void SetTopRowTime(TimeSpan value);
		TimeSpanRange WorkTime { get; }
		IEnumerable<TimeSpanRange> TryGetWorkTimes(DateTimeRange interval, ResourceItem resource);
	}
}
