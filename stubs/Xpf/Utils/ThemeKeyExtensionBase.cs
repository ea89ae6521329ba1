// Stand-in for the outside UI library's theme resource key, usable as a markup extension.
using System;
using System.Reflection;
using System.Windows;

namespace DevExpress.Xpf.Utils.Themes {
	public class ThemeKeyExtensionBase<T> : ResourceKey {
		public T ResourceKey { get; set; }
		public string ThemeName { get; set; }
		public bool IsThemeIndependent { get; set; }
		public Type TypeInTargetAssembly { get; set; }
		public override Assembly Assembly { get { return (TypeInTargetAssembly ?? GetType()).Assembly; } }
		public override bool Equals(object obj) {
			ThemeKeyExtensionBase<T> other = obj as ThemeKeyExtensionBase<T>;
			return other != null && other.GetType() == GetType() && Equals(other.ResourceKey, ResourceKey)
				&& other.ThemeName == ThemeName && other.IsThemeIndependent == IsThemeIndependent && other.Assembly == Assembly;
		}
		public override int GetHashCode() {
			return GetType().GetHashCode() ^ (ResourceKey == null ? 0 : ResourceKey.GetHashCode()) ^ (ThemeName ?? string.Empty).GetHashCode();
		}
	}
}
