/*
 * Splits the container's interval into consecutive one-day all-day cells for one resource, all
 * sharing that resource's brush schema.
 */
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;
using System;
namespace DevExpress.Xpf.Scheduling.VisualData {
	public class AllDayCellContainerGroupByDateViewModel : AllDayCellContainerViewModel {
		public AllDayCellContainerGroupByDateViewModel(IDayView view, TimeInterval interval, ResourceItem resource)
			: base(view, interval, resource) {
		}
		protected override void CreateCells() {
			SchedulerObservableCollection<AllDayCellViewModel> cells = new SchedulerObservableCollection<AllDayCellViewModel>();
			ResourceBrushSchema resourceColorSchema = View.FindResourceBrushSchema(Resource);
			TimeSpan duration = TimeSpan.FromDays(1d);
			DateTime cellStartTime = Interval.Start;
			// A cell is added while its start is before End. A 2.5-day interval yields three
			// cells, and an empty interval yields none.
			while (cellStartTime < Interval.End) {
				cells.Add(CreateCellViewModel(cellStartTime, duration, resourceColorSchema));
				cellStartTime += duration;
			}
			// Cells is replaced only once the collection is fully built.
			Cells = cells;
		}
	}
}
