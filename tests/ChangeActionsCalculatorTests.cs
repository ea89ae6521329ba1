/*
 * Checks how CalculateActions maps change types to update flags: an active view change includes
 * view info recreation and layout context clearing, a related data change gives appointment
 * recalculation, and a time indicator change gives None.
 */
using DevExpress.Xpf.Scheduling.Internal;
using Xunit;

namespace DevExpress.Xpf.Scheduling.Tests {
	public class ChangeActionsCalculatorTests {
		[Fact]
		public void ChangeTypesMapToTheirUpdatesAndUnlistedOnesToNone() {
			var viewChanged = ChangeActionsCalculatorNew.CalculateActions(SchedulerChangeType.ActiveViewChanged);
			Assert.True(viewChanged.Contains(SchedulerChangeActions.RecreateViewInfo | SchedulerChangeActions.ClearLayoutContext));
			var relatedData = ChangeActionsCalculatorNew.CalculateActions(SchedulerChangeType.AppointmentRelatedDataChanged);
			Assert.True(relatedData.Contains(SchedulerChangeActions.RecalculateAppointments));
			// This is false because the result lacks ClearLayoutContext, so Contains needs every
			// flag of its argument.
			Assert.False(relatedData.Contains(SchedulerChangeActions.RecalculateAppointments | SchedulerChangeActions.ClearLayoutContext));
			Assert.Equal(SchedulerChangeActions.None, ChangeActionsCalculatorNew.CalculateActions(SchedulerChangeType.TimeIndicatorsChanged));
		}
	}
}
