/*
 * Theme-dependent resource keys for the scheduler. These extensions derive from
 * ThemeKeyExtensionBase directly, without forcing IsThemeIndependent, and the enum lists the
 * resources that SchedulerThemeKeyExtension can address.
 */
using System.Windows;
using DevExpress.Xpf.Utils.Themes;
using DevExpress.XtraScheduler;
namespace DevExpress.Xpf.Scheduling.Themes {
	#region public
	public class SchedulerThemeKeyExtension : ThemeKeyExtensionBase<SchedulerThemeKeys> {
		public SchedulerThemeKeyExtension() { }
	}
	public class SchedulerControlThemeKeyExtension : ThemeKeyExtensionBase<SchedulerControlThemeKeys> {
		public SchedulerControlThemeKeyExtension() { }
	}
	public class SchedulerButtonThemeKeyExtension : ThemeKeyExtensionBase<SchedulerButtonThemeKeys> {
		public SchedulerButtonThemeKeyExtension() { }
	}
	public class SchedulerEditorThemeKeyExtension : ThemeKeyExtensionBase<SchedulerEditorThemeKeys> {
		public SchedulerEditorThemeKeyExtension() { }
	}
	#endregion public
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
