/*
 * Exposes a settable IsVisible flag and an Invalidate call.
 */
namespace DevExpress.Xpf.Scheduling.Panels {
	public interface ISupportDataVirtualization {
		bool IsVisible { get; set; }
		void Invalidate();
	}
}
