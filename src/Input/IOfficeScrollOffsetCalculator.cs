/*
 * Computes a double offset from a viewer point over a ScrollPanelPresenter, and answers
 * separately, for a SchedulerScrollViewer, whether an offset can be made.
 */
using System.Windows;
 using DevExpress.Xpf.Scheduling.Panels;
 using DevExpress.Xpf.Scheduling.Visual;
 namespace DevExpress.Xpf.Scheduling.Input {
	public interface IOfficeScrollOffsetCalculator {
		double CreateOffset(ScrollPanelPresenter presenter, Point viewerPosition);
		bool CanCreateOffset(SchedulerScrollViewer viewer);
	}
}
