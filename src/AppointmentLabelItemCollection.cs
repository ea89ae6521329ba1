/*
 * A label list without duplicates. Its fallback is the first label, or a new label when the list
 * is empty.
 */
namespace DevExpress.Xpf.Scheduling {
	public class AppointmentLabelItemCollection : SourceObjectContainerCollection<AppointmentLabelItem> {
		protected override bool AllowDuplicates { get { return false; } }
		protected override AppointmentLabelItem GetIdFallbackValue() {
			return Count > 0 ? this[0] : new AppointmentLabelItem();
		}
	}
}
