/*
 * Backs a go-to-date dialog. It starts from the scheduler's start date and active view, and
 * OkCommand applies both before closing the window.
 */
using System;
using System.Collections.Generic;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling.VisualData {
	public class GotoDateWindowViewModel : BindableBase {
		readonly SchedulerControl scheduler;
		internal GotoDateWindowViewModel(SchedulerControl scheduler) {
			this.scheduler = scheduler;
			Date = scheduler.Start;
			View = scheduler.ActiveView;
			OkCommand = new DelegateCommand(Ok);
		}
		public DateTime Date { get { return GetProperty(() => Date); } set { SetProperty(() => Date, value); } }
		public ViewBase View { get { return GetProperty(() => View); } set { SetProperty(() => View, value); } }
		public IEnumerable<ViewBase> Views { get { return scheduler.Views; } }
		public DelegateCommand OkCommand { get; private set; }
		internal Action CloseWindow { get; set; }
		void Ok() {
			int index = scheduler.Views.IndexOf(View);
			// A view that is not in the scheduler's list leaves the active view unchanged.
			if(index >= 0)
				scheduler.ActiveViewIndex = index;
			// Only the date part is applied; the time of day is dropped.
			scheduler.Start = Date.Date;
			// Whoever shows the window must set CloseWindow before OK runs.
			CloseWindow();
		}
	}
}
