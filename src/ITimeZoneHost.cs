/*
 * Empty interface: it adds no members and serves only as a type tag.
 */
namespace DevExpress.Xpf.Scheduling {
	public interface ITimeZoneHost {
	}
}
