/*
 * Defines a disposable cell container view model contract. It adds time interval, continuous cell
 * and interval-resource contracts, and exposes cells, regular appointments and a separate drag
 * appointment set. It also has a settable selection interval and a settable state, plus
 * invalidation and label color and status brush refresh members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Drawing;

namespace DevExpress.Xpf.Scheduling.VisualData {
	public interface ICellContainerViewModel : ITimeIntervalCollection, IContinuousCells, IIntervalResourceContainer, IDisposable {
		IEnumerable<AppointmentViewModel> Appointments { get; }
		IEnumerable<AppointmentViewModel> DragAppointments { get; }
		IList Cells { get; }
		TimeInterval CellSelection { get; set; }
		ContainerState State { get; set; }
		IEnumerable<IntervalResourcePair> IntervalResources { get; }
		void InvalidateCells();
		void InvalidateAppointments();
		/// <summary>
		/// DragDropEffects is a WPF flags enum, so one call can pass combined effects such as Move
		/// and Copy.
		/// </summary>
		void MarkDragAppointments(DragDropEffects effects);
		/// <summary>
		/// Needs both a layout context and a drag/resize context. ClearDragAppointments is declared
		/// separately for removing the set again.
		/// </summary>
		void CreateDragAppointments(ILayoutContext layoutContext, IAppointmentDragResizeContext dragContext);
		void ClearDragAppointments();
		void UpdateAppointmentLabelColors();
		void UpdateAppointmentStatusBrushes();
	}
}
