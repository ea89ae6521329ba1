using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DevExpress.Xpf.Scheduling.UI.StatusRendering {
	static class WpfSchedulerImageHelper {
		public static byte[] GetImageBytes(ImageSource image) {
			if(image == null)
				return null;
			BitmapSource bitmap = image as BitmapSource;
			if(bitmap == null) {
				DrawingVisual visual = new DrawingVisual();
				using(DrawingContext context = visual.RenderOpen())
					context.DrawImage(image, new Rect(0, 0, image.Width, image.Height));
				RenderTargetBitmap target = new RenderTargetBitmap((int)Math.Ceiling(image.Width), (int)Math.Ceiling(image.Height), 96, 96, PixelFormats.Pbgra32);
				target.Render(visual);
				bitmap = target;
			}
			PngBitmapEncoder encoder = new PngBitmapEncoder();
			encoder.Frames.Add(BitmapFrame.Create(bitmap));
			using(MemoryStream stream = new MemoryStream()) {
				encoder.Save(stream);
				return stream.ToArray();
			}
		}
		public static ImageSource CreateImageFromBytes(byte[] bytes) {
			if(bytes == null || bytes.Length == 0)
				return null;
			BitmapImage image = new BitmapImage();
			using(MemoryStream stream = new MemoryStream(bytes)) {
				image.BeginInit();
				image.CacheOption = BitmapCacheOption.OnLoad;
				image.StreamSource = stream;
				image.EndInit();
			}
			image.Freeze();
			return image;
		}
	}
}
