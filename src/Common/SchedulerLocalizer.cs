/*
 * Maps string ids to English UI text. Any id without a case falls back to the name of its enum
 * member.
 */
namespace DevExpress.Xpf.Scheduling.Common {
	public static class SchedulerLocalizer {
		public static string GetString(SchedulerStringId id) {
			switch(id) {
				// Texts containing {0} are format strings for callers to fill in; for example,
				// Caption_Reminders with 3 gives "3 Reminders".
				case SchedulerStringId.Format_TimeBeforeStart: return "{0} before start";
				case SchedulerStringId.Caption_StartTime: return "Start time: {0}";
				case SchedulerStringId.Caption_NAppointmentsAreSelected: return "{0} appointments are selected";
				case SchedulerStringId.Caption_Reminder: return "{0} Reminder";
				case SchedulerStringId.Caption_Reminders: return "{0} Reminders";
				case SchedulerStringId.Caption_NoneReminder: return "None";
				case SchedulerStringId.Caption_GotoDate: return "Go To Date";
				case SchedulerStringId.Caption_OpenRecurrentApt: return "Open Recurring Item";
				case SchedulerStringId.Caption_DeleteRecurrentApt: return "Delete Recurring Item";
				// The escaped quotes put the {0} value inside quotation marks.
				case SchedulerStringId.EditOccurrenceWindow_EditRecurrentAppointmentMessage: return "\"{0}\" is a recurring appointment. Do you want to open only this occurrence or the series?";
				case SchedulerStringId.DeleteOccurrenceWindow_DeleteRecurrentAppointmentMessage: return "\"{0}\" is a recurring appointment. Do you want to delete only this occurrence or the series?";
				// AppointmentWindowViewModel shows these four messages. The first three appear
				// when Save fails, and the fourth is the prompt when closing with unsaved edits.
				case SchedulerStringId.Msg_Conflict: return "The edited appointment conflicts with another one.";
				case SchedulerStringId.Msg_InvalidEndDate: return "The end date you entered occurs before the start date.";
				case SchedulerStringId.Msg_DateOutsideLimitInterval: return "The date is outside the limit interval.";
				case SchedulerStringId.Msg_SaveBeforeClose: return "Do you want to save changes?";
				case SchedulerStringId.RecurrenceWindow_Title: return "Appointment Recurrence";
				case SchedulerStringId.RemindersWindow_Now: return "Now";
				case SchedulerStringId.RemindersWindow_OverdueTimeBeforeAppointmentStart: return "{0} overdue";
				case SchedulerStringId.MenuCmd_OpenAppointment: return "Open";
				case SchedulerStringId.MenuCmd_NewAppointment: return "New Appointment";
				case SchedulerStringId.MenuCmd_CustomizeTimeRuler: return "Customize Time Ruler...";
				case SchedulerStringId.Caption_DayView: return "Day View";
				case SchedulerStringId.Caption_WorkWeekView: return "Work Week View";
				case SchedulerStringId.Caption_WeekView: return "Week View";
				case SchedulerStringId.Caption_MonthView: return "Month View";
				case SchedulerStringId.Caption_TimelineView: return "Timeline View";
				case SchedulerStringId.MenuCmd_MoveAppointmentsOnDrop: return "Move";
				case SchedulerStringId.MenuCmd_CopyAppointmentsOnDrop: return "Copy";
				case SchedulerStringId.MenuCmd_CancelDropAppointments: return "Cancel";
				case SchedulerStringId.MenuCmd_GotoToday: return "Go to Today";
				case SchedulerStringId.MenuCmd_GotoDate: return "Go to Date...";
				case SchedulerStringId.TextRecurrenceTypeDaily: return "Daily";
				case SchedulerStringId.TextRecurrenceTypeWeekly: return "Weekly";
				case SchedulerStringId.TextRecurrenceTypeMonthly: return "Monthly";
				case SchedulerStringId.TextRecurrenceTypeYearly: return "Yearly";
				case SchedulerStringId.TextRecurrenceTypeMinutely: return "Minutely";
				case SchedulerStringId.TextRecurrenceTypeHourly: return "Hourly";
			}
			// An id with no case, such as one added to the enum without matching text, returns its
			// member name.
			return id.ToString();
		}
	}
}
