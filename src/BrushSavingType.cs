/*
 * Lists the ways a brush can be saved; Default is the same value as Auto.
 */
namespace DevExpress.Xpf.Scheduling {
	public enum BrushSavingType {
		Auto,
		Default = Auto,
		Brush,
		ImageBytes,
		ImageSource,
		ColorInstance,
		ColorString,
		ArgbColor
	}
}
