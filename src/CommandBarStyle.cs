/*
 * Command bar styles, with None as the only member.
 */
namespace DevExpress.Xpf.Scheduling {
	public enum CommandBarStyle {
		None
	}
}
