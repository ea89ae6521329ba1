/*
 * Maps a resource's Visible flag as a boolean property named Visible. Reads pass the flag through
 * the getter converter unchanged. Writes convert the incoming value with ValueToBoolean before
 * assigning it, and the Name setter ignores assignments.
 */
using DevExpress.XtraScheduler;
namespace DevExpress.Xpf.Scheduling.Internal {
	public class ResourceVisibleMapping : BooleanPropertyMapping {
		public ResourceVisibleMapping() {
		}
		public override string Name { get { return "Visible"; } set { } }
		public override object GetValueCore(object obj) {
			DevExpress.XtraScheduler.Resource r = (DevExpress.XtraScheduler.Resource)obj;
			return GetValueViaConverter<bool, bool>(r.Visible, r, o => o);
		}
		public override void SetValueCore(object obj, object val) {
			((DevExpress.XtraScheduler.Resource)obj).Visible = SetValueViaConverter<bool, object>(val, DataContext, o => BooleanPropertyMapping.ValueToBoolean(o));
		}
	}
}
