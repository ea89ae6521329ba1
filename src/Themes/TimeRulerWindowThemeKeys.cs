/*
 * Declares nine time ruler window keys, valued 0 to 8 in order.
 */
namespace DevExpress.Xpf.Scheduling.Themes {
	public enum TimeRulerWindowThemeKeys {
		Window,
		LayoutItem_Caption,
		Editor_Caption,
		LayoutItem_TimeZone,
		Editor_TimeZone,
		LayoutItem_CurrentTime,
		Editor_CurrentTime,
		Button_Ok,
		Button_Cancel
	}
}
