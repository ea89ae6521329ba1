/*
 * Event data for dropping appointments. It carries the dragged view models, the target interval
 * and resource, whether the drag came from outside the control, and whether it copies. Allow
 * starts true and is the only member a handler can set.
 */
using System;
using System.Collections.ObjectModel;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Internal;

namespace DevExpress.Xpf.Scheduling {
	public class AppointmentItemDragDropEventArgs : EventArgs {
		public AppointmentItemDragDropEventArgs(ReadOnlyCollection<AppointmentDragResizeViewModel> viewModels, DateTimeRange hitInterval, ResourceItem hitResource, bool isExternalDragDrop, bool copyEffect) {
			ViewModels = viewModels;
			HitInterval = hitInterval;
			HitResource = hitResource;
			IsExternalDragDrop = isExternalDragDrop;
			CopyEffect = copyEffect;
			Allow = true;
		}
		public ReadOnlyCollection<AppointmentDragResizeViewModel> ViewModels { get; private set; }
		public DateTimeRange HitInterval { get; private set; }
		public ResourceItem HitResource { get; private set; }
		public bool IsExternalDragDrop { get; private set; }
		public bool CopyEffect { get; private set; }
		public bool Allow { get; set; }
	}
}
