// Stand-in for the outside UI library's helper that builds an object from a template.
using System.Windows;

namespace DevExpress.Xpf.Core.Native {
	public static class TemplateHelper {
		public static T LoadFromTemplate<T>(FrameworkTemplate template) where T : class {
			return template == null ? null : template.LoadContent() as T;
		}
	}
}
