/*
 * Declares twelve button style keys, valued 0 to 11 in order. The up and down pair, the backward
 * and forward pair, and the resource navigator's first, page, item, last, plus and minus members
 * sit together.
 */
namespace DevExpress.Xpf.Scheduling.Themes {
	public enum SchedulerButtonThemeKeys {
		MoreButton_UpStyle,
		MoreButton_DownStyle,
		NavigationButton_BackwardStyle,
		NavigationButton_ForwardStyle,
		ResourceNavigatorButton_FirstStyle,
		ResourceNavigatorButton_PrevPageStyle,
		ResourceNavigatorButton_PrevItemStyle,
		ResourceNavigatorButton_NextItemStyle,
		ResourceNavigatorButton_NextPageStyle,
		ResourceNavigatorButton_LastStyle,
		ResourceNavigatorButton_PlusStyle,
		ResourceNavigatorButton_MinusStyle
	}
}
