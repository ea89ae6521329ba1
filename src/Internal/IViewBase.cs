/*
 * Base contract shared by the day, month and timeline views. It exposes the layout context, the
 * selected interval and resource, and the visible intervals and resources. It also covers paging
 * over resources, lookups of labels, statuses and resources by id, work days, time zone, and calls
 * to close the in-place editor or step between views.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Internal {
	public interface IViewBase {
		ILayoutContext LayoutContext { get; }
		bool ResourceSharing { get; }
		TimeInterval SelectedInterval { get; }
		ResourceItem SelectedResource { get; }
		ITimeScale BaseTimeScale { get; }
		IList<TimeInterval> VisibleIntervals { get; }
		IList<ResourceItem> VisibleResources { get; }
		double ResourcesPerPage { get; }
		double FirstVisibleResourceIndex { get; }
		MoreButtonVisibility MoreButtonsVisibility { get; }
		ResourceBrushSchema FindResourceBrushSchema(ResourceItem resource);
		AppointmentLabelItem GetLabelById(object id);
		AppointmentStatusItem GetStatusById(object id);
		ResourceItem GetResourceById(object id);
		int GetResourceIndex(ResourceItem resource);
		bool IsAppointmentSelected(AppointmentItem appointment);
		/// <summary>
		/// Returns a further ILayoutContext for drag and resize, apart from the LayoutContext
		/// property.
		/// </summary>
		ILayoutContext CreateDragResizeLayoutContext();
		void EnsureResourceVisible(ResourceItem resource);
		/// <summary>
		/// FirstVisibleResourceIndex is a double, like ResourcesPerPage, so it can hold a
		/// fractional position; it is read-only and changes through this method.
		/// </summary>
		void SetFirstVisibleResourceIndex(double value);
		WeekDays WorkDays { get; }
		TimeZoneInfo TimeZone { get; }
		void CloseInplaceEditor();
		void SwitchToPrevView();
		void SwitchToNextView();
	}
}
