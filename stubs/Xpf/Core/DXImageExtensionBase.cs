// Stand-in for the outside UI library's base markup extension that supplies an image.
using System;
using System.Windows.Markup;
using System.Windows.Media;

namespace DevExpress.Xpf.Core {
	public abstract class DXImageExtensionBase : MarkupExtension {
		protected abstract ImageSource GetImageSource();
		public override object ProvideValue(IServiceProvider serviceProvider) {
			return GetImageSource();
		}
	}
}
