/*
 * Maps an appointment's Type enum to an integer property named "Type". It casts the enum to int on
 * read and converts the stored value back to an AppointmentType on write, both through the
 * mapping's converter.
 */
namespace DevExpress.Xpf.Scheduling.Internal {
    using DevExpress.XtraScheduler;

    public class AppointmentItemTypeMapping : IntegerPropertyMapping {
        public override string Name { get { return "Type"; } set { } }

        public override object GetValueCore(object obj) {
            Appointment apt = (Appointment)obj;
            return GetValueViaConverter(apt.Type, apt, x => (int)x);
        }

        public override void SetValueCore(object obj, object val) {
            AppointmentType type = (AppointmentType)SetValueViaConverter(val, DataContext, x => ValueToInt32(x));
            ((AppointmentItem)obj).Type = type;
        }
    }
}
