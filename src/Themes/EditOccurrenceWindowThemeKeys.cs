/*
 * Theme keys for the edit-occurrence window: header, two radio choices and buttons.
 */
namespace DevExpress.Xpf.Scheduling.Themes {
	public enum EditOccurrenceWindowThemeKeys {
		Window,
		Header_Image,
		Header_Message,
		RadioButton_EditOccurrence,
		RadioButton_EditSeries,
		Button_Ok,
		Button_Cancel
	}
}
