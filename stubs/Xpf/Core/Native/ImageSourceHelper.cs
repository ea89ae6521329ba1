// Stand-in for the outside UI library's image loading helper.
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DevExpress.Xpf.Core.Native {
	public static class ImageSourceHelper {
		public static ImageSource GetImageSource(Uri uri) {
			BitmapImage image = new BitmapImage();
			image.BeginInit();
			image.UriSource = uri;
			image.CacheOption = BitmapCacheOption.OnLoad;
			image.EndInit();
			image.Freeze();
			return image;
		}
	}
}
