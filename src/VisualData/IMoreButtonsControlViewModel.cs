/*
 * Declares one parameterless member, InvalidateMoreButtons, which returns nothing.
 */
namespace DevExpress.Xpf.Scheduling.VisualData {
	public interface IMoreButtonsControlViewModel {
		void InvalidateMoreButtons();
	}
}
