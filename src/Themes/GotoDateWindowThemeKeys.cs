/*
 * Theme keys for the go-to-date window: layout items, editors and buttons.
 */
namespace DevExpress.Xpf.Scheduling.Themes {
	public enum GotoDateWindowThemeKeys {
		Window,
		LayoutItem_Date,
		Editor_Date,
		LayoutItem_ShowIn,
		Editor_ShowIn,
		Button_Ok,
		Button_Cancel
	}
}
