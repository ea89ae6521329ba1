/*
 * Event data for resizing one appointment. It carries the view model, the hit interval and
 * resource, which side was resized, and the resize state. Allow starts true and is the only member
 * a handler can change.
 */
using System;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling {
	public class AppointmentItemResizeEventArgs : EventArgs {
		public AppointmentItemResizeEventArgs(AppointmentDragResizeViewModel viewModel, DateTimeRange hitInterval, ResourceItem hitResource, ResizedSide resizedSide, ResizeState state) {
			ViewModel = viewModel;
			HitInterval = hitInterval;
			HitResource = hitResource;
			ResizedSide = resizedSide;
			State = state;
			Allow = true;
		}
		public AppointmentDragResizeViewModel ViewModel { get; private set; }
		public DateTimeRange HitInterval { get; private set; }
		public ResourceItem HitResource { get; private set; }
		public ResizedSide ResizedSide { get; private set; }
		public ResizeState State { get; private set; }
		public bool Allow { get; set; }
	}
}
