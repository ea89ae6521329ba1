/*
 * Declares twenty keys for the scheduler control, valued 0 to 19 in order. They cover the
 * scrolling corner, border templates for three views, appointment and drag container styles,
 * separator templates in both orientations, and the header, time marker and time indicator
 * templates.
 */
namespace DevExpress.Xpf.Scheduling.Themes {
	public enum SchedulerControlThemeKeys {
		ScrollingCornerStyle,
		DayView_BorderTemplate,
		MonthView_BorderTemplate,
		TimelineView_BorderTemplate,
		DayView_AppointmentsContainerStyle,
		DayView_AllDayAppointmentsContainerStyle,
		DayView_DragAppointmentsContainerStyle,
		DayView_AllDayDragAppointmentsContainerStyle,
		MonthView_AppointmentsContainerStyle,
		MonthView_DragAppointmentsContainerStyle,
		GroupSeparatorTemplate_Vertical,
		GroupSeparatorTemplate_Horizontal,
		AllDayAreaSeparatorTemplate,
		DateHeaderSeparatorTemplate_Horizontal,
		ResourceHeaderSeparatorTemplate_Horizontal,
		ResourceHeaderSeparatorTemplate_Vertical,
		TimeRulerHeaderSeparatorTemplate,
		HeaderControlTemplate,
		TimeMarkerControlTemplate,
		TimeIndicatorControlTemplate
	}
}
