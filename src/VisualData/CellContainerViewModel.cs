/*
 * Shared base for scheduler cell containers: holds the view, the selection and the visibility
 * state, and defers rebuilding while the container is hidden. InvalidateCells and
 * InvalidateAppointments rebuild at once when visible. Otherwise they set force flags. Invalidate,
 * reached through ISupportDataVirtualization, later rebuilds what was flagged or never built.
 * Subclasses supply the interval-resource pairs, the cells and the appointments, and may change
 * how selection marks cells.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.Panels;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraScheduler.Native;
using System;
using System.Collections.Generic;
using System.Linq;
namespace DevExpress.Xpf.Scheduling.VisualData {
	public abstract class CellContainerViewModel<TCell> : CellContainerViewModelBase<TCell>, ISupportDataVirtualization, IAppointmentsContainer where TCell : CellViewModel {
		TimeInterval selection;
		protected CellContainerViewModel(IViewBase view, TimeInterval interval, ResourceItem resource)
			: base(interval, resource) {
			IsVisible = CellContainerViewModelTestHelper.DefaultISupportDataVirtualizationIsVisible;
			View = view;
			// This virtual call runs before any subclass constructor body, so overrides may use
			// only what the base constructors set, such as Interval and Resource.
			CreateIntervalResources();
		}
		public double AppointmentsViewport { get { return appointmentsViewport; } private set { this.SetProperty(ref appointmentsViewport, value, SR.CellContainerViewModel.AppointmentsViewport, OnAppointmentsViewportChanged); } }
		protected abstract void CreateIntervalResources();
		protected abstract void CreateCells();
		protected abstract void CreateAppointments();
		public override TimeInterval CellSelection {
			get { return selection; }
			set {
				var oldValue = selection;
				// SetProperty returns true only when the value changed, so setting the same
				// interval again does not re-mark cells.
				if (this.SetProperty(ref selection, value, SR.CellContainerViewModel.CellSelection))
					OnCellSelectionChanged(oldValue);
			}
		}
		protected IViewBase View { get; private set; }
		protected bool HasSelection { get; set; }
		protected bool IsVisible { get; set; }
		bool ForceUpdateCells { get; set; }
		bool ForceUpdateAppointments { get; set; }
		public sealed override void InvalidateCells() {
			if (IsVisible)
				CreateCells();
			else
				ForceUpdateCells = true;
		}
		public sealed override void InvalidateAppointments() {
			if (IsVisible) {
				View.CloseInplaceEditor();
				CreateAppointments();
			}
			else
				ForceUpdateAppointments = true;
		}
		bool ISupportDataVirtualization.IsVisible { get { return IsVisible; } set { IsVisible = value; } }
		void ISupportDataVirtualization.Invalidate() {
			Invalidate();
		}
		double IAppointmentsContainer.AppointmentsViewport { get { return AppointmentsViewport; } set { AppointmentsViewport = value; } }
		public override void Dispose() {
			base.Dispose();
			View = null;
		}
		double appointmentsViewport;
		protected virtual void OnAppointmentsViewportChanged() {
		}
		protected void ForeachCells(Action<TCell> action) {
			if (Cells == null)
				return;
			foreach (var item in Cells)
				action(item);
		}
		protected void ForeachAppointment(Action<AppointmentViewModel> action) {
			if (Appointments == null)
				return;
			foreach (var item in Appointments)
				action(item);
		}
		/// <summary>
		/// Cells longer than a day are never work time. So is a day missing from workDays, or a
		/// single zero-length work range. A whole-day cell on a work day is. Any other cell must
		/// fit inside one range on its start date. With 9:00–18:00, a Monday 10:00–10:30 cell is
		/// work time, and 17:30–18:30 is not.
		/// </summary>
		protected static bool IsWorkTime(WeekDays workDays, IEnumerable<TimeSpanRange> workTimes, TimeInterval cellInterval) {
			TimeSpan duration = cellInterval.Duration;
			if (duration > TimeSpan.FromDays(1)) return false;
			if (!workDays.HasFlag(cellInterval.Start.DayOfWeek.ToWeekDays()) ||
				(workTimes != null && workTimes.Count() == 1 && workTimes.First().IsZero)) return false;
			if (duration == TimeSpan.FromDays(1)) return true;
			if (workTimes == null) return false;
			DateTime day = cellInterval.Start.Date;
			foreach (var workTime in workTimes) {
				if (cellInterval.Start >= day + workTime.Start && cellInterval.End <= day + workTime.End) return true;
			}
			return false;
		}
		protected static int ConvertAppointmentsViewport(double appointmentsViewport) {
			// The cast truncates toward zero, so 12.9 gives 12. Positive infinity is replaced by
			// int.MaxValue, since the cast gives no meaningful value for it.
			int result = (int)appointmentsViewport;
			if (double.IsPositiveInfinity(appointmentsViewport))
				result = int.MaxValue;
			return result;
		}
		protected void Invalidate() {
			// A null collection means it was never built, so it is created even without a pending
			// flag.
			if (ForceUpdateCells || Cells == null)
				CreateCells();
			if (ForceUpdateAppointments || Appointments == null) {
				View.CloseInplaceEditor();
				CreateAppointments();
			}
			// Both flags are cleared after any rebuild, so a later Invalidate with built
			// collections does nothing.
			ForceUpdateCells = false;
			ForceUpdateAppointments = false;
		}
		protected virtual void OnCellSelectionChanged(TimeInterval oldValue) {
			// Clears all marks when the selection is removed, or when it no longer touches this
			// container's interval and this container had marked cells.
			if(CellSelection == null || (!Interval.IntersectsWith(CellSelection) && HasSelection)) {
				ForeachCells((x) => x.IsSelected = false);
				HasSelection = false;
			} else {
				ForeachCells((x) => x.IsSelected = CellSelection.Contains(x.Interval));
				HasSelection = true;
			}
		}
	}
}
