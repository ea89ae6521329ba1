/*
 * Declares six keys, valued 0 to 5. Each of the label, resource and status editors has an item
 * template key followed by its non-editable template key.
 */
namespace DevExpress.Xpf.Scheduling.Themes {
	public enum SchedulerEditorThemeKeys {
		AppointmentLabelEdit_ItemTemplate,
		AppointmentLabelEdit_EditNonEditableTemplate,
		AppointmentResourceEdit_ItemTemplate,
		AppointmentResourceEdit_EditNonEditableTemplate,
		AppointmentStatusEdit_ItemTemplate,
		AppointmentStatusEdit_EditNonEditableTemplate
	}
}
