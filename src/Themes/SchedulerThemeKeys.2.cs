namespace DevExpress.Xpf.Scheduling.Themes {
	/// <summary>
	/// Top-level scheduler resources: templates, brush schemes, label colors and the context menus.
	/// </summary>
	public enum SchedulerThemeKeys {
		Template,
		ResourceBrushSchemas,
		LabelColors,
		RibbonTemplate,
		EmptyRibbonTemplate,
		ContextMenu_DefaultOptions,
		ContextMenu_Appointment,
		ContextMenu_Cell,
		ContextMenu_TimeRuler,
		ContextMenu_AppointmentDrop
	}
}
