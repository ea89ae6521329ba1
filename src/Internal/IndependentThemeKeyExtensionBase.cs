/*
 * Defines markup-extension resource keys for scheduler resources that do not vary by theme. The
 * generic base constructor marks every key as theme independent and ties it to the assembly that
 * contains SchedulerControl. When XAML evaluates the extension, ProvideValue rejects keys whose
 * ThemeName was given or whose IsThemeIndependent was switched off, and otherwise hands back the
 * extension object itself. Each of the ten classes in the Themes namespace only binds the base to
 * one key enum type and adds nothing else.
 */
using System;
using DevExpress.Xpf.Utils.Themes;
namespace DevExpress.Xpf.Scheduling.Internal {
	public class IndependentThemeKeyExtensionBase<T> : ThemeKeyExtensionBase<T> {
		public IndependentThemeKeyExtensionBase() {
			IsThemeIndependent = true;
			TypeInTargetAssembly = typeof(SchedulerControl);
		}
		/// <summary>
		/// XAML assigns the extension's properties before it calls ProvideValue, so these checks
		/// see any ThemeName or IsThemeIndependent written in markup and throw on either one.
		/// </summary>
		public override object ProvideValue(IServiceProvider serviceProvider) {
			if (!String.IsNullOrEmpty(ThemeName))
				throw new InvalidOperationException("This is theme independent resource key.");
			if (!IsThemeIndependent)
				throw new InvalidOperationException("Cannot set the IsThemeIndependent property for the theme independent resource key.");
			// The base ProvideValue is not called; the extension instance itself is the value
			// returned to the markup that used it.
			return this;
		}
	}
}
namespace DevExpress.Xpf.Scheduling.Themes {
	#region public
	public class SchedulerCommandBarThemeKeyExtension : Internal.IndependentThemeKeyExtensionBase<SchedulerCommandBarThemeKeys> {
		public SchedulerCommandBarThemeKeyExtension() { }
	}
	public class AppointmentWindowThemeKeyExtension : Internal.IndependentThemeKeyExtensionBase<AppointmentWindowThemeKeys> {
		public AppointmentWindowThemeKeyExtension() { }
	}
	public class AppointmentWindowCommandBarThemeKeyExtension : Internal.IndependentThemeKeyExtensionBase<AppointmentWindowCommandBarThemeKeys> {
		public AppointmentWindowCommandBarThemeKeyExtension() { }
	}
	public class GotoDateWindowThemeKeyExtension : Internal.IndependentThemeKeyExtensionBase<GotoDateWindowThemeKeys> {
		public GotoDateWindowThemeKeyExtension() { }
	}
	public class TimeRulerWindowThemeKeyExtension : Internal.IndependentThemeKeyExtensionBase<TimeRulerWindowThemeKeys> {
		public TimeRulerWindowThemeKeyExtension() { }
	}
	public class RemindersWindowThemeKeyExtension : Internal.IndependentThemeKeyExtensionBase<RemindersWindowThemeKeys> {
		public RemindersWindowThemeKeyExtension() { }
	}
	public class RecurrenceWindowThemeKeyExtension : Internal.IndependentThemeKeyExtensionBase<RecurrenceWindowThemeKeys> {
		public RecurrenceWindowThemeKeyExtension() { }
	}
	public class DeleteOccurrenceWindowThemeKeyExtension : Internal.IndependentThemeKeyExtensionBase<DeleteOccurrenceWindowThemeKeys> {
		public DeleteOccurrenceWindowThemeKeyExtension() { }
	}
	public class EditOccurrenceWindowThemeKeyExtension : Internal.IndependentThemeKeyExtensionBase<EditOccurrenceWindowThemeKeys> {
		public EditOccurrenceWindowThemeKeyExtension() { }
	}
	public class SchedulerFlyoutThemeKeyExtension : Internal.IndependentThemeKeyExtensionBase<SchedulerFlyoutThemeKeys> {
		public SchedulerFlyoutThemeKeyExtension() { }
	}
	#endregion public
}
