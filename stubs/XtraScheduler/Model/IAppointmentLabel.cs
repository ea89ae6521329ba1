// Stand-in for the scheduling core's appointment label and user interface object contracts.
namespace DevExpress.XtraScheduler {
	public interface IAppointmentLabel {
		string Caption { get; }
		int ColorValue { get; set; }
		string NamedColorValue { get; set; }
	}
	public interface IUserInterfaceObject {
		string DisplayName { get; set; }
		string MenuCaption { get; set; }
	}
}
