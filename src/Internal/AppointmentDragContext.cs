/*
 * Drag state beyond the shared drag and resize data: external-drop flags, allowed effects, menu
 * and resource options, and the offsets of the grabbed appointment.
 */
using System;
using System.Windows;

namespace DevExpress.Xpf.Scheduling.Internal {
	class AppointmentDragContext : AppointmentDragResizeContextBase {
		public bool IsExternalDragDrop { get; set; }
		public DragDropEffects AllowedEffects { get; set; }
		public bool ShowContextMenu { get; set; }
		public bool AllowDragBetweenResources { get; set; }
		public TimeSpan PrimaryAppointmentStartDelta { get; set; }
		public TimeSpan PrimaryAppointmentOffset { get; set; }
		/// <summary>
		/// The hit time minus the start delta; for example, a hit at 10:30 with a 30-minute delta
		/// gives 10:00.
		/// </summary>
		public DateTime PrecisedStartHitTime { get { return MouseHitTime - PrimaryAppointmentStartDelta; } }
	}
}
