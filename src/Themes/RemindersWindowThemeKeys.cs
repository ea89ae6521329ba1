/*
 * Declares the reminders window's keys, valued 0 to 10 in declaration order, so reordering changes
 * their numbers.
 */
namespace DevExpress.Xpf.Scheduling.Themes {
	public enum RemindersWindowThemeKeys {
		Window,
		Header_Image,
		Header_Subject,
		Header_Description,
		Editor_Reminders,
		Button_DismissAll,
		Button_Dismiss,
		Button_Open,
		LayoutItemLabel_Snooze,
		Editor_Snooze,
		Button_Snooze
	}
}
