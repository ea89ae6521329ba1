/*
 * Declares the recurrence window's keys as an enum. The members take implicit values 0 to 19 in
 * declaration order, so inserting or reordering members shifts every later value.
 */
namespace DevExpress.Xpf.Scheduling.Themes {
	public enum RecurrenceWindowThemeKeys {
		Window,
		GroupBox_Appointment,
		LayoutItem_Start,
		Editor_Start,
		LayoutItem_End,
		Editor_End,
		LayoutItem_Duration,
		Editor_Duration,
		Editor_TimeZone,
		GroupBox_RecurrencePattern,
		Editor_RecurrenceType,
		Editor_DailyRecurrence,
		Editor_WeeklyRecurrence,
		Editor_MonthlyRecurrence,
		Editor_YearlyRecurrence,
		GroupBox_RangeOfRecurrence,
		Editor_RecurrenceInfo,
		Button_Ok,
		Button_Cancel,
		Button_Delete
	}
}
