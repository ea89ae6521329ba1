/*
 * Defines the view-level visual data contract. It reaches all cell containers and appointments,
 * and covers creating containers, selection, drag appointment handling, invalidation, label color
 * and status brush refresh, and lookup of an appointment's view model. It also covers scrolling
 * appointments or ranges into view, and navigation and more buttons driven by a SchedulerControl.
 */
using System.Collections.Generic;
using System.Windows;
using DevExpress.Xpf.Scheduling.Internal;

namespace DevExpress.Xpf.Scheduling.VisualData {
	public interface IViewVisualData {
		IEnumerable<ICellContainerViewModel> AllCellContainers { get; }
		IEnumerable<AppointmentViewModel> AllAppointments { get; }
		void CreateCellContainers();
		void UpdateCellSelection();
		void MarkAppointmentsForDrag(DragDropEffects effects);
		void CreateDragAppointments(ILayoutContext layoutContext, IAppointmentDragResizeContext dragContext);
		void ClearDragAppointments();
		/// <summary>
		/// Unlike the parameterless per-container InvalidateCells, this one takes a force flag.
		/// </summary>
		void InvalidateCells(bool force);
		void InvalidateAppointments();
		void UpdateAppointmentLabelColors();
		void UpdateAppointmentStatusBrushes();
		void MakeAppointmentVisible(AppointmentItem appointment);
		AppointmentViewModel FindAppointmentViewModel(AppointmentItem appointmentItem);
		/// <summary>
		/// Written fully qualified because no using directive here imports DevExpress.Mvvm.
		/// </summary>
		void EnsureIntervalVisible(DevExpress.Mvvm.DateTimeRange range);
		void UpdateNavigationButtons(SchedulerControl scheduler);
		void UpdateMoreButtons(SchedulerControl scheduler);
		void SetFirstVisibleResourceIndex();
	}
}
