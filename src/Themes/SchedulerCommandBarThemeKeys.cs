/*
 * Declares the command bar keys for the ribbon control, its categories, pages, groups and items,
 * and a trailing set of unprefixed commands. Values run 0 to 46 in declaration order, so inserting
 * a member anywhere but the end renumbers everything after it.
 */
namespace DevExpress.Xpf.Scheduling.Themes {
	public enum SchedulerCommandBarThemeKeys {
		/// <summary>
		/// RibbonControl has value zero, so an unassigned SchedulerCommandBarThemeKeys field or
		/// default(...) reads as RibbonControl.
		/// </summary>
		RibbonControl,
		Categories_Default,
		Categories_Appointment,
		Pages_Home,
		Pages_Appointment,
		Groups_Home_Appointment,
		Groups_Home_Navigate,
		Groups_Home_Arrange,
		Groups_Home_GroupBy,
		Groups_Home_TimeScale,
		Groups_Home_Layout,
		Groups_Home_Window,
		Groups_Appointment_Actions,
		Groups_Appointment_Options,
		Items_Home_Appointment_NewAppointment,
		Items_Home_Appointment_NewRecurringAppointment,
		Items_Home_Navigate_Backward,
		Items_Home_Navigate_Forward,
		Items_Home_Navigate_GotoToday,
		Items_Home_Arrange_Views,
		Items_Home_GroupBy_GroupByNone,
		Items_Home_GroupBy_GroupByDate,
		Items_Home_GroupBy_GroupByResource,
		Items_Appointment_Actions_Open,
		Items_Appointment_Actions_Delete,
		Items_Appointment_Options_ShowTimeAs,
		Items_Appointment_Options_LabelAs,
		Items_Appointment_Options_Reminder,
		/// <summary>
		/// Home items resume here after the Appointment items, so one page's or group's keys do not
		/// form a contiguous numeric range.
		/// </summary>
		Items_Home_TimeScale_SwitchTimeScale,
		Items_Home_TimeScale_ShowTimeScaleCaptions,
		Items_Home_TimeScale_IntervalCount,
		Items_Home_Layout_ShowWorkTimeOnly,
		Items_Home_Layout_SwitchSnapToCells,
		Items_Home_Window_ShowRemindersWindow,
		Items_Appointment_Options_Recurrence,
		Items_Appointment_Actions_EditSeries,
		Items_Appointment_Actions_RestoreOccurrence,
		/// <summary>
		/// Further Home entries are placed after Appointment ones again, for example NewAllDayEvent
		/// (37) follows RestoreOccurrence (36).
		/// </summary>
		Items_Home_Appointment_NewAllDayEvent,
		Items_Home_Appointment_NewRecurringEvent,
		Items_Home_Navigate_GotoDate,
		/// <summary>
		/// Members from here on have no page or group prefix. The last one, CancelDropAppointments,
		/// has value 46.
		/// </summary>
		CellContextMenu_SwitchTimeScale,
		CustomizeTimeRuler,
		SwitchTimeScale,
		SwitchView,
		MoveAppointmentsOnDrop,
		CopyAppointmentsOnDrop,
		CancelDropAppointments
	}
}
