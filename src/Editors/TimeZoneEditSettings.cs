/*
 * Settings for a time-zone combo box editor. The static constructor registers a read-only
 * TimeZoneInfos dependency property and pairs TimeZoneEdit with these settings in the editor
 * settings provider. When the settings are applied to an editor, its time zone list is copied over
 * after the base combo box settings.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Helpers;
using DevExpress.Xpf.Core;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Editors.Settings;
namespace DevExpress.Xpf.Scheduling.Editors {
	#region TimeZoneEditSettings
	public class TimeZoneEditSettings : ComboBoxEditSettings {
		public static readonly DependencyProperty TimeZoneInfosProperty;
		static readonly DependencyPropertyKey TimeZoneInfosPropertyKey;
		#region Constructors
		static TimeZoneEditSettings() {
			var registrator = DependencyPropertyRegistrator<TimeZoneEditSettings>.New().OverrideDefaultStyleKey();
			// Registered read-only with a null default, so only code that holds the key, through
			// the internal setter, can change it.
			registrator.RegisterReadOnly(edit => edit.TimeZoneInfos, out TimeZoneInfosPropertyKey, out TimeZoneInfosProperty, null);
			RegisterEditor();
		}
		#region "Register Editor"
		internal static void RegisterEditor() {
			// Both factories create new instances on each call, so the provider never shares an
			// editor or settings object.
			EditorSettingsProvider.Default.RegisterUserEditor(typeof(TimeZoneEdit), typeof(TimeZoneEditSettings), () => new TimeZoneEdit(), () => new TimeZoneEditSettings());
		}
		#endregion
		public TimeZoneEditSettings() {
		}
		#endregion
		public ReadOnlyCollection<TimeZoneInfo> TimeZoneInfos { get { return (ReadOnlyCollection<TimeZoneInfo>)GetValue(TimeZoneInfosProperty); } internal set { SetValue(TimeZoneInfosPropertyKey, value); } }
		#region AssignToEditCore
		protected override void AssignToEditCore(IBaseEdit edit) {
			base.AssignToEditCore(edit);
			var editor = edit as TimeZoneEdit;
			// Any editor other than a TimeZoneEdit keeps only the base combo box settings.
			if(editor == null)
				return;
			SetValueFromSettings(TimeZoneInfosProperty, () => {
				editor.TimeZoneInfos = TimeZoneInfos;
			});
		}
		#endregion
	}
	#endregion
}
