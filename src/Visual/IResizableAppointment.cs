/*
 * Declares four parameterless Boolean queries, one for each of the left, top, right and bottom
 * sides.
 */
namespace DevExpress.Xpf.Scheduling.Visual {
	public interface IResizableAppointment {
		bool IsMouseOverLeftArea();
		bool IsMouseOverTopArea();
		bool IsMouseOverRightArea();
		bool IsMouseOverBottomArea();
	}
}
