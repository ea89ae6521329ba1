/*
 * Renders a brush to PNG bytes. A rectangle of the requested size is filled with the brush, drawn
 * into a 96-DPI Pbgra32 bitmap, and the bitmap is encoded as a single PNG frame in memory.
 */
namespace DevExpress.Xpf.Scheduling.Internal
{
    using System;
    using System.IO;
    using System.Security;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    [SecuritySafeCritical]
    public static class BrushToImageBytesConverter
    {
        public static byte[] Convert(Brush brush, Size imageSize)
        {
            GeometryDrawing drawing = new GeometryDrawing(brush, null, new RectangleGeometry(new System.Windows.Rect(0.0, 0.0, imageSize.Width, imageSize.Height)));
            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext ctx = visual.RenderOpen())
            {
                // Shifting by the negative bounds origin puts the drawing's top-left corner at the
                // bitmap origin.
                ctx.PushTransform(new TranslateTransform(-drawing.Bounds.X, -drawing.Bounds.Y));
                ctx.DrawDrawing(drawing);
            }
            // Width and height are truncated to int, so 10.9 by 4.2 gives a 10 by 4 pixel bitmap.
            RenderTargetBitmap source = new RenderTargetBitmap((int) imageSize.Width, (int) imageSize.Height, 96.0, 96.0, PixelFormats.Pbgra32);
            source.Render(visual);
            BitmapFrame item = BitmapFrame.Create(source);
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(item);
            using (MemoryStream stream = new MemoryStream())
            {
                encoder.Save(stream);
                // ToArray copies the encoded bytes, so the result stays usable after the stream is
                // disposed.
                return stream.ToArray();
            }
        }
    }
}
