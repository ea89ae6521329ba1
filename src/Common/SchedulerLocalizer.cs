namespace DevExpress.Xpf.Scheduling.Common {
	public static class SchedulerLocalizer {
		public static string GetString(SchedulerStringId id) {
			switch(id) {
				case SchedulerStringId.Format_TimeBeforeStart: return "{0} before start";
				case SchedulerStringId.Caption_StartTime: return "Start time: {0}";
				case SchedulerStringId.Caption_NAppointmentsAreSelected: return "{0} appointments are selected";
				case SchedulerStringId.Caption_Reminder: return "{0} Reminder";
				case SchedulerStringId.Caption_Reminders: return "{0} Reminders";
				case SchedulerStringId.Caption_NoneReminder: return "None";
				case SchedulerStringId.TextRecurrenceTypeDaily: return "Daily";
				case SchedulerStringId.TextRecurrenceTypeWeekly: return "Weekly";
				case SchedulerStringId.TextRecurrenceTypeMonthly: return "Monthly";
				case SchedulerStringId.TextRecurrenceTypeYearly: return "Yearly";
				case SchedulerStringId.TextRecurrenceTypeMinutely: return "Minutely";
				case SchedulerStringId.TextRecurrenceTypeHourly: return "Hourly";
			}
			return id.ToString();
		}
	}
}
