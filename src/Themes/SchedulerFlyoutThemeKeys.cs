/*
 * Declares nine appointment flyout keys, valued 0 to 8 in declaration order.
 */
namespace DevExpress.Xpf.Scheduling.Themes {
	public enum SchedulerFlyoutThemeKeys {
		Appointment,
		LayoutControl,
		LayoutItem_Start,
		LayoutItem_End,
		LayoutItem_Location,
		LayoutItem_Reminder,
		LayoutItem_Description,
		LayoutItem_Resources,
		LayoutItem_Images
	}
}
