/*
 * Cell view model that passes its constructor arguments unchanged to CellViewModel and always
 * allows the in-place editor.
 */
using DevExpress.XtraScheduler;
namespace DevExpress.Xpf.Scheduling.VisualData {
	public class AllDayCellViewModel : CellViewModel {
		public AllDayCellViewModel(TimeInterval interval, ResourceItem resource, ResourceBrushSchema brushSchema)
			: base(interval, resource, brushSchema) { }
		/// <summary>
		/// Returns true whatever the cell's interval or resource.
		/// </summary>
		internal override bool CanShowCellInplaceEditor {
			get { return true; }
		}
	}
}
