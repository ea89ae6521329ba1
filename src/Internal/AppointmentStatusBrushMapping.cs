/*
 * Maps an appointment status's Brush to and from a data-source field, converting between the brush
 * and the stored form that BrushSavingType selects: the brush itself, image bytes, an image
 * source, a Color, a color string, or an ARGB or OLE integer. When BrushSavingType is Default, the
 * form is inferred from SourceType, and it is recomputed each time SourceType is set. Reads go
 * through GetValueViaConverter and writes through SetValueViaConverter, with the private
 * conversions passed in as lambdas.
 */
using System;
using System.Globalization;
using System.Windows.Media;
using DevExpress.Xpf.Scheduling;
using DevExpress.Xpf.Core.Native;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Scheduling.UI.StatusRendering;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Internal {
    public class AppointmentStatusBrushMapping : MappingBase {
        BrushSavingType brushSavingType;
        BrushSavingType innerBrushSavingType;
        Type sourceType;

        public BrushSavingType BrushSavingType { get { return brushSavingType; } set { brushSavingType = value; } }
        public override string Name { get { return "Brush"; } set { } }
        public override Type Type { get { return typeof(Brush); } }
        /// <summary>
        /// Setting SourceType re-derives at once the form used when BrushSavingType is Default.
        /// </summary>
        internal Type SourceType {
            get { return sourceType; }
            set {
                sourceType = value;
                UpdateInnerBrushSavingType();
            }
        }
        public override object GetValueCore(object obj) {
            AppointmentStatusItem appointmentStatus = (AppointmentStatusItem)obj;
            return GetValueViaConverter(appointmentStatus.Brush, appointmentStatus, x => GetValueCore(x));
        }
        public override void SetValueCore(object obj, object val) {
            AppointmentStatusItem appointmentStatus = (AppointmentStatusItem)obj;
            Brush brush = SetValueViaConverter(val, DataContext, x => GetBrush(x));
            appointmentStatus.Brush = brush;
        }
        object GetValueCore(Brush brush) {
            // Example: with BrushSavingType Default and SourceType string, the form is ColorString
            // and a solid brush is saved as its color text. The image forms need an ImageBrush and
            // the color forms a SolidColorBrush, or the cast throws InvalidCastException.
            var brushSavingType = BrushSavingType == BrushSavingType.Default ? innerBrushSavingType : BrushSavingType;
            switch(brushSavingType) {
                case BrushSavingType.Brush:
                    return brush;
                case BrushSavingType.ImageBytes:
                    return WpfSchedulerImageHelper.GetImageBytes(((ImageBrush)brush).ImageSource);
                case BrushSavingType.ImageSource:
                    return ((ImageBrush)brush).ImageSource;
                case BrushSavingType.ColorInstance:
                    return ((SolidColorBrush)brush).Color;
                case BrushSavingType.ColorString:
                    return WpfColorToStringSerializer.ColorToString(((SolidColorBrush)brush).Color);
                case BrushSavingType.ArgbColor:
                    return ((SolidColorBrush)brush).Color.ToArgb();
            }
            // Any saving type not matched above ends here and is saved as an OLE color integer.
            return ((SolidColorBrush)brush).Color.ToOle();
        }
        Brush GetBrush(object value) {
            var brushSavingType = BrushSavingType == BrushSavingType.Default ? innerBrushSavingType : BrushSavingType;
            switch(brushSavingType) {
                case BrushSavingType.Brush:
                    return value as Brush;
                case BrushSavingType.ImageBytes:
                    return GetBrushFromImageSource(WpfSchedulerImageHelper.CreateImageFromBytes((byte[])value));
                case BrushSavingType.ImageSource:
                    return GetBrushFromImageSource((ImageSource)value);
                case BrushSavingType.ColorInstance:
                    return BrushesCache.GetBrush((Color)value);
                case BrushSavingType.ColorString:
                    return BrushesCache.GetBrush(WpfColorToStringSerializer.StringToColor(value.ToString()));
            }
            // ArgbColor and any unmatched form read the value as an integer, and GetColorFromInt
            // picks ARGB or OLE decoding from the same resolved form.
            return BrushesCache.GetBrush(GetColorFromInt(value));
        }
        ImageBrush GetBrushFromImageSource(ImageSource imageSource) {
            var result = new ImageBrush(imageSource);
            // Freezing makes the brush unmodifiable, which lets WPF share it across threads.
            result.Freeze();
            return result;
        }
        Color GetColorFromInt(object val) {
            // Going through Int64 accepts int, long or numeric text in invariant format. The cast
            // keeps the low 32 bits, so 4294901760 stored as a long becomes -65536, which has the
            // same bits as a signed int.
            int dataValue = (int)Convert.ToInt64(val, CultureInfo.InvariantCulture);
            var brushSavingType = BrushSavingType == BrushSavingType.Default ? innerBrushSavingType : BrushSavingType;
            if(brushSavingType == BrushSavingType.ArgbColor) return ColorExtensions.FromArgb(dataValue);
            return ColorExtensions.FromOle(dataValue);
        }
        void UpdateInnerBrushSavingType() {
            if (sourceType == typeof(System.Windows.Media.Brush)) {
                innerBrushSavingType = BrushSavingType.Brush;
                return;
            }
            if (sourceType == typeof(System.Windows.Media.ImageSource)) {
                innerBrushSavingType = BrushSavingType.ImageSource;
                return;
            }
            if (sourceType == typeof(byte[])) {
                innerBrushSavingType = BrushSavingType.ImageBytes;
                return;
            }
            if (sourceType == typeof(System.Windows.Media.Color)) {
                innerBrushSavingType = BrushSavingType.ColorInstance;
                return;
            }
            if (sourceType == typeof(string)) {
                innerBrushSavingType = BrushSavingType.ColorString;
                return;
            }
            // Types other than the five recognized ones, including int, long or a null SourceType,
            // fall back to ArgbColor.
            innerBrushSavingType = BrushSavingType.ArgbColor;
        }
    }
}
