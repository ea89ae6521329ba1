/*
 * Extends IViewVisualData for the day view. All-day cell containers and appointments are kept
 * apart from the regular ones. It also adds time indicator and time marker updates, and a
 * TimeSpan-returning bottom row calculation.
 */
using System;
using System.Collections.Generic;

namespace DevExpress.Xpf.Scheduling.VisualData {
	public interface IDayViewVisualData : IViewVisualData {
		IEnumerable<ICellContainerViewModel> CellContainers { get; }
		IEnumerable<AppointmentViewModel> Appointments { get; }
		IEnumerable<ICellContainerViewModel> AllDayCellContainers { get; }
		IEnumerable<AppointmentViewModel> AllDayAppointments { get; }
		void UpdateTimeIndicators();
		void RecalcTimeMarkerVisibility();
		void SetTopRowTime();
		TimeSpan CalcBottomRowTime();
	}
}
