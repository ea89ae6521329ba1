/*
 * Two key enums for the appointment window's theme resources: one for its command bar, one for the
 * window, its layout items and editors. Values are implicit and follow declaration order, so
 * inserting a member renumbers those after it.
 */
namespace DevExpress.Xpf.Scheduling.Themes {
	public enum AppointmentWindowCommandBarThemeKeys {
		RibbonControl,
		Categories_Default,
		Pages_Appointment,
		Groups_Actions,
		Groups_Options,
		Items_Actions_Save,
		Items_Actions_SaveAndClose,
		Items_Actions_Previous,
		Items_Actions_Next,
		Items_Actions_Delete,
		Items_Options_Label,
		Items_Options_Status,
		Items_Options_Resources,
		Items_Options_Resource,
		Items_Options_Reminder,
		Items_Options_Recurrence,
		Items_Options_TimeZones
	}
	public enum AppointmentWindowThemeKeys {
		Window,
		LayoutItem_Subject,
		Editor_Subject,
		LayoutItem_Location,
		Editor_Location,
		LayoutItem_StartTime,
		Editor_StartDate,
		Editor_StartTime,
		Editor_AllDay,
		LayoutItem_EndTime,
		Editor_EndDate,
		Editor_EndTime,
		Editor_TimeZone,
		LayoutItem_Description,
		Editor_Description
	}
}
