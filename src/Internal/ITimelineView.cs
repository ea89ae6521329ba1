/*
 * Extends IViewBase for a timeline view: a TimeScaleController, cell snapping, stretching, start
 * updates that can force the change, switching to a date and resource, and work times for an
 * interval and resource.
 */
using System;
using System.Collections.Generic;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling.Internal {
	public interface ITimelineView : IViewBase {
		TimeScaleController ScaleController { get; }
		SnapToCellsMode SnapToCellsMode { get; }
		bool StretchAppointments { get; }
		void UpdateStart(DateTime start, bool forceApplyChange);
		void SwitchTo(DateTime date, ResourceItem resource);
		IEnumerable<TimeSpanRange> TryGetWorkTimes(DateTimeRange interval, ResourceItem resource);
	}
}
