/*
 * Names the kinds of scheduler change and the update actions they can call for.
 */
using System;

namespace DevExpress.Xpf.Scheduling.Internal {
	/// <summary>
	/// Each member is a distinct bit, so actions combine: RecreateViewInfo |
	/// RecalculateAppointments | ClearLayoutContext is 1 + 16 + 32 = 49.
	/// </summary>
	[Flags]
	public enum SchedulerChangeActions {
		None = 0,
		RecreateViewInfo = 1,
		UpdateVisibleIntervals = 2,
		UpdateAppointmentLabelColors = 4,
		UpdateAppointmentStatusBrushes = 8,
		RecalculateAppointments = 16,
		ClearLayoutContext = 32,
		UpdateVisibleResources = 64,
		UpdateNavigationButtons = 128,
		UpdateMoreButtons = 256,
		UpdateCellSelection = 512,
		SuppressAppointmentsUpdatedEvent = 1024,
		UpdateAppointmentDates = 2048
	}
	/// <summary>
	/// Not flags; values are implicit, from None = 0 to InplaceEditor = 13.
	/// </summary>
	public enum SchedulerChangeType {
		None,
		ControlStartChanged,
		ActiveViewChanged,
		VisibleIntervalsChanged,
		StorageAppointmentsChanged,
		AppointmentRelatedDataChanged,
		TimeIndicatorsChanged,
		MoreButtonsChanged,
		NavigationButtonsChanged,
		CellSelectionChanged,
		StorageLabelsChanged,
		StorageStatusChanged,
		StorageResourcesChanged,
		InplaceEditor
	}
}
