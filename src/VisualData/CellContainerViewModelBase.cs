/*
 * Base view model for a scheduler area that covers one time interval and one resource, holding its
 * cells, the appointments shown over them, drag previews, and cell and interval-resource lists for
 * binding. Derived classes build cells through CreateCell and fill the lists through the abstract
 * Invalidate and CreateDragAppointments members. The explicit ITimeIntervalCollection and
 * IContinuousCells members let layout code locate cells by date. They build a probe cell for the
 * date and binary-search Cells with the start or end comparer, so Cells must stay sorted in the
 * order those comparers use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Drawing;

namespace DevExpress.Xpf.Scheduling.VisualData {
	public abstract class CellContainerViewModelBase<TCell> : NotifyPropertyChangedBase, ICellContainerViewModel, ITimeIntervalCollection, IContinuousCells, IIntervalResourceContainer, IDisposable where TCell : CellViewModel {
		#region Cell comparers
		/// <summary>
		/// Created once in the constructor and reused by every binary search, so no search
		/// allocates a comparer.
		/// </summary>
		protected TimeCellStartDateComparerCore StartDateComparer { get; private set; }
		protected TimeCellEndDateComparerCore EndDateComparer { get; private set; }
		#endregion
		/// <summary>
		/// Set only in the constructor; Interval, Resource and
		/// IIntervalResourceContainer.IntervalResource all read this pair.
		/// </summary>
		private IntervalResourcePair intervalResource;

		IEnumerable<AppointmentViewModel> appointments;
		IEnumerable<AppointmentViewModel> dragAppointments;
		SchedulerObservableCollection<TCell> cells;

		IEnumerable<IntervalResourcePair> intervalResources;

		protected CellContainerViewModelBase(TimeInterval interval, ResourceItem resource) {
			StartDateComparer = new TimeCellStartDateComparerCore();
			EndDateComparer = new TimeCellEndDateComparerCore();
			intervalResource = new IntervalResourcePair(interval, resource);
		}
		public TimeInterval Interval { get { return intervalResource.Interval; } }
		public ResourceItem Resource { get { return intervalResource.Resource; } }
		public IEnumerable<AppointmentViewModel> Appointments {
			get { return appointments; }
			protected set { SetProperty(ref appointments, value, () => Appointments); }
		}
		public IEnumerable<AppointmentViewModel> DragAppointments {
			get { return dragAppointments; }
			protected set { SetProperty(ref dragAppointments, value, () => DragAppointments); }
		}
		public SchedulerObservableCollection<TCell> Cells {
			get { return cells; }
			protected set { SetProperty(ref cells, value, () => Cells); }
		}

		public IEnumerable<IntervalResourcePair> IntervalResources {
			get { return intervalResources; }
			protected set { SetProperty(ref intervalResources, value, () => IntervalResources); }
		}

		#region ICellContainerViewModel implementation
		/// <summary>
		/// Forwards to the explicit interface auto-property, so derived code and interface callers
		/// share one stored value.
		/// </summary>
		protected internal ContainerState State { 
			get { return ((ICellContainerViewModel)this).State; }
			set { ((ICellContainerViewModel)this).State = value; }
		}
		ContainerState ICellContainerViewModel.State { get; set; }
		IList ICellContainerViewModel.Cells { get { return Cells; } }
		#endregion
		#region ITimeIntervalCollection implementation
		ITimeCell ITimeIntervalCollection.this[int index] { get { return GetTimeCellByIndex(index); } }
		/// <summary>
		/// Reports 0 while Cells is null, so callers get an empty collection instead of an
		/// exception.
		/// </summary>
		int ITimeIntervalCollection.Count { get { return Cells != null ? Cells.Count : 0; } }
		int IContinuousCells.Count { get { return Cells != null ? Cells.Count : 0; } }

		ResourceItem IContinuousCells.Resource { get { return Resource; } }

		IntervalResourcePair IIntervalResourceContainer.IntervalResource { get { return intervalResource; } }

		/// <summary>
		/// Clears the backing fields directly, so no change notification is raised.
		/// </summary>
		public virtual void Dispose() {
			cells = null;
			appointments = null;
			dragAppointments = null;
		}
		public virtual void ClearDragAppointments() {
			DragAppointments = null;
		}
		/// <summary>
		/// Only selected appointments get the effects; unselected ones keep their current value.
		/// </summary>
		public void MarkDragAppointments(DragDropEffects effects) {
			if (Appointments == null)
				return;
			foreach (AppointmentViewModel appointment in Appointments)
				if (appointment.IsSelected)
					appointment.DragDropEffects = effects;
		}
		public void UpdateAppointmentLabelColors() {
			if (Appointments == null)
				return;
			foreach (AppointmentViewModel appointment in Appointments)
				appointment.Background = BrushesCache.GetBrush(appointment.Label.Color);
		}
		public void UpdateAppointmentStatusBrushes() {
			if (Appointments == null)
				return;
			foreach (AppointmentViewModel appointment in Appointments)
				appointment.StatusBrush = appointment.Status.Brush;
		}
		private ITimeCell GetTimeCellByIndex(int index) {
			return Cells[index];
		}
		int ITimeIntervalCollection.BinarySearchStartDate(DateTime date) {
			if (Cells == null)
				return -1;
			// The probe only carries the searched start date into the start comparer; its
			// 30-minute length and empty resource just fill the constructor arguments.
			var cell = CreateCell(new TimeInterval(date, TimeSpan.FromMinutes(30)), ResourceItemEmpty.Resource);
			return Cells.BinarySearch(cell, StartDateComparer);
		}
		int ITimeIntervalCollection.BinarySearchEndDate(DateTime date) {
			if (Cells == null)
				return -1;
			// The start of DateTime.MinValue only fills the interval; the end comparer works from
			// the probe's end date.
			var cell = CreateCell(new TimeInterval(DateTime.MinValue, date), ResourceItemEmpty.Resource);
			return Cells.BinarySearch(cell, EndDateComparer);
		}
		/// <summary>
		/// Returns the first cell after the match, or the insertion point when there is no exact
		/// match. A hit at 1 gives 2; a miss returning ~3 (-4) gives 3; with 3 cells a result of 3
		/// becomes -1.
		/// </summary>
		int ITimeIntervalCollection.BinarySearchNextStartDate(DateTime date) {
			if (Cells == null)
				return -1;
			// The early null return is needed here because Cells.Count is read below.
			int result;
			int index = ((ITimeIntervalCollection)this).BinarySearchStartDate(date);
			if (index >= 0)
				result = index + 1;
			else
				result = ~index;
			if (result >= Cells.Count)
				result = -1;
			return result;
		}
		/// <summary>
		/// A hit at 2 gives 1; a miss returning ~2 (-3) gives 1. With Cells null the inner search
		/// returns -1, and ~(-1) - 1 is also -1.
		/// </summary>
		int ITimeIntervalCollection.BinarySearchPreviousEndDate(DateTime date) {
			int result;
			int index = ((ITimeIntervalCollection)this).BinarySearchEndDate(date);
			if (index >= 0)
				result = index - 1;
			else
				result = ~index - 1;
			return result;
		}
		/// <summary>
		/// Any call throws NotSupportedException.
		/// </summary>
		ITimeIntervalCollection ITimeIntervalCollection.CreateEmptyCollection() {
			throw new NotSupportedException();
		}
		TimeInterval IContinuousCells.GetIntervalByIndex(int index) {
			return ((ITimeCell)Cells[index]).Interval;
		}
		int IContinuousCells.GetIndexByStartDate(DateTime date) {
			return ((ITimeIntervalCollection)this).BinarySearchStartDate(date);
		}
		int IContinuousCells.GetIndexByEndDate(DateTime date) {
			return ((ITimeIntervalCollection)this).BinarySearchEndDate(date);
		}
		int IContinuousCells.GetNextCellIndexByStartDate(DateTime date) {
			return ((ITimeIntervalCollection)this).BinarySearchNextStartDate(date);
		}
		int IContinuousCells.GetPreviousCellIndexByEndDate(DateTime date) {
			return ((ITimeIntervalCollection)this).BinarySearchPreviousEndDate(date);
		}
		#endregion
		#region Abstract methods and properties
		public abstract TimeInterval CellSelection { get; set; }
		public abstract void InvalidateCells();
		public abstract void InvalidateAppointments();
		public abstract void CreateDragAppointments(ILayoutContext layoutContext, IAppointmentDragResizeContext dragContext);
		protected abstract TCell CreateCell(TimeInterval interval, ResourceItem resource); 
		#endregion
	}
}
