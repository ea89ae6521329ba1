/*
 * Theme keys for the delete-occurrence window: header, two radio choices and buttons.
 */
namespace DevExpress.Xpf.Scheduling.Themes {
	public enum DeleteOccurrenceWindowThemeKeys {
		Window,
		Header_Image,
		Header_Message,
		RadioButton_DeleteOccurrence,
		RadioButton_DeleteSeries,
		Button_Ok,
		Button_Cancel
	}
}
