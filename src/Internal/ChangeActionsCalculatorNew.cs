/*
 * Maps each kind of scheduler change to the update actions it requires, expressed as combined
 * SchedulerChangeActions flags. The table is built once when the class is first used, and
 * CalculateActions only looks entries up. Adding a change kind therefore means adding a row in
 * CreateChangeActionsTable.
 */
using System.Collections.Generic;
using DevExpress.XtraScheduler.Internal;
namespace DevExpress.Xpf.Scheduling.Internal
{
	public static class ChangeActionsCalculatorNew
	{
		internal static Dictionary<SchedulerChangeType, SchedulerChangeActions> CreateChangeActionsTable()
		{
			var table = new Dictionary<SchedulerChangeType, SchedulerChangeActions>();
			table[SchedulerChangeType.None] = SchedulerChangeActions.None;
			table[SchedulerChangeType.NavigationButtonsChanged] = SchedulerChangeActions.UpdateNavigationButtons;
			table[SchedulerChangeType.MoreButtonsChanged] = SchedulerChangeActions.UpdateMoreButtons;
			// Switching views is the broadest change: besides refreshing intervals, appointments
			// and navigation buttons, it rebuilds view info and clears the layout context.
			table[SchedulerChangeType.ActiveViewChanged] = 
				SchedulerChangeActions.RecreateViewInfo | 
				SchedulerChangeActions.UpdateVisibleIntervals | 
				SchedulerChangeActions.RecalculateAppointments | 
				SchedulerChangeActions.ClearLayoutContext |
				SchedulerChangeActions.UpdateNavigationButtons;
			table[SchedulerChangeType.ControlStartChanged] = 
				SchedulerChangeActions.UpdateVisibleIntervals | 
				SchedulerChangeActions.RecalculateAppointments | 
				SchedulerChangeActions.UpdateNavigationButtons |
				SchedulerChangeActions.UpdateCellSelection;
			table[SchedulerChangeType.VisibleIntervalsChanged] = 
				SchedulerChangeActions.UpdateVisibleIntervals | 
				SchedulerChangeActions.RecalculateAppointments | 
				SchedulerChangeActions.UpdateNavigationButtons |
				SchedulerChangeActions.UpdateCellSelection;
			table[SchedulerChangeType.StorageAppointmentsChanged] = 
				SchedulerChangeActions.RecalculateAppointments | 
				SchedulerChangeActions.ClearLayoutContext |
				SchedulerChangeActions.UpdateNavigationButtons |
				SchedulerChangeActions.UpdateAppointmentDates;
			table[SchedulerChangeType.AppointmentRelatedDataChanged] = 
				SchedulerChangeActions.RecalculateAppointments | 
				SchedulerChangeActions.UpdateNavigationButtons |
				SchedulerChangeActions.UpdateAppointmentDates;
			table[SchedulerChangeType.CellSelectionChanged] = SchedulerChangeActions.UpdateCellSelection;
			table[SchedulerChangeType.StorageLabelsChanged] = SchedulerChangeActions.UpdateAppointmentLabelColors;
			table[SchedulerChangeType.StorageStatusChanged] = SchedulerChangeActions.UpdateAppointmentStatusBrushes;
			table[SchedulerChangeType.StorageResourcesChanged] = 
				SchedulerChangeActions.RecalculateAppointments | 
				SchedulerChangeActions.ClearLayoutContext |
				SchedulerChangeActions.UpdateVisibleResources | 
				SchedulerChangeActions.UpdateNavigationButtons |
				SchedulerChangeActions.UpdateAppointmentDates;
			// In-place editing recalculates appointments and also carries
			// SuppressAppointmentsUpdatedEvent, unlike the storage changes, which add layout or
			// date updates.
			table[SchedulerChangeType.InplaceEditor] =
				SchedulerChangeActions.RecalculateAppointments |
				SchedulerChangeActions.SuppressAppointmentsUpdatedEvent;
			return table;
		}
		public static SchedulerChangeActions CalculateActions(SchedulerChangeType change)
		{
			// A change type absent from the table yields None, so it triggers no action.
			return changeActionsTable.Get(change, SchedulerChangeActions.None);
		}
		/// <summary>
		/// The static field initializer fills the table before CalculateActions first runs, even
		/// though the field is declared after the methods.
		/// </summary>
		internal static Dictionary<SchedulerChangeType, SchedulerChangeActions> changeActionsTable = CreateChangeActionsTable();
	}
}
