/*
 * State shared by appointment drag and resize operations: view models for the moved appointments,
 * the mode and effects, and where the mouse hits in time and cells.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using DevExpress.Xpf.Scheduling.Input;

namespace DevExpress.Xpf.Scheduling.Internal {
	abstract class AppointmentDragResizeContextBase : IAppointmentDragResizeContext {
		readonly List<AppointmentDragResizeViewModel> viewModels = new List<AppointmentDragResizeViewModel>();
		public List<AppointmentDragResizeViewModel> ViewModels { get { return viewModels; } }
		public AppointmentDragResizeMode Mode { get; set; }
		public DragDropEffects CurrentEffects { get; set; }
		public ISchedulerHitInfo PrimaryCellHitInfo { get; set; }
		public DateTime MouseHitTime { get; set; }
		public ITimeScale HitTimeScale { get; set; }
		/// <summary>
		/// An empty list gives false, so having nothing to move never counts as a full conflict.
		/// Otherwise the result is true only when every view model reports conflicts.
		/// </summary>
		public bool HasAllConflicts { get { return viewModels.Count > 0 && viewModels.TrueForAll(vm => vm.HasConflicts); } }
		/// <summary>
		/// Returns the first view model that matches, or null.
		/// </summary>
		public AppointmentDragResizeViewModel FindViewModel(AppointmentItem appointment) {
			// The layout shows the edited copies, so a copy finds its view model too.
			return viewModels.Find(vm => vm.Appointment == appointment || vm.EditedAppointment == appointment);
		}
	}
}
