// Stand-in for the outside editors library's editor contract, editor settings and settings registry.
using System;
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Editors {
	public interface IBaseEdit {
	}
}
namespace DevExpress.Xpf.Editors.Settings {
	public class BaseEditSettings : DXFrameworkContentElement {
		// The base settings carry no values of their own to hand to an editor.
		protected virtual void AssignToEditCore(IBaseEdit edit) {
		}
		protected void SetValueFromSettings(DependencyProperty property, Action setValue) {
			if(ReadLocalValue(property) != DependencyProperty.UnsetValue)
				setValue();
		}
	}
	public class ComboBoxEditSettings : BaseEditSettings {
	}
}
namespace DevExpress.Xpf.Editors.Helpers {
	public class EditorSettingsProvider {
		static readonly EditorSettingsProvider defaultProvider = new EditorSettingsProvider();
		public static EditorSettingsProvider Default { get { return defaultProvider; } }
		public void RegisterUserEditor(Type editType, Type settingsType, Func<IBaseEdit> createEditor, Func<BaseEditSettings> createSettings) {
		}
	}
}
