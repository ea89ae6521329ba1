/*
 * Base view model for the visual layer of a scheduler view. It holds cell size, scroll offsets and
 * the visible-resource count as bindable properties, and applies operations across the cell
 * containers that subclasses return from GetAllCellContainers. Most interface members filter
 * containers by their ContainerState and then delegate to each container. Navigation buttons are
 * worked out per resource from the scheduler and placed on the earliest and latest
 * navigation-control view models. Subclasses fill in the empty virtual hooks for scrolling,
 * cell-size changes and bringing intervals or appointments into view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.Visual;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Scheduling.Native;
using System.Windows;
using DevExpress.XtraScheduler.Native;
using DevExpress.Utils;

namespace DevExpress.Xpf.Scheduling.VisualData {
	public abstract class ViewVisualData : BindableBase, IViewVisualData { 
		#region Fields
		/// <summary>
		/// Cell sizes start as NaN, so no size is held until one is assigned.
		/// </summary>
		double cellWidth = double.NaN;
		double cellHeight = double.NaN;
		double resourcesCount;
		double vertScrollOffset;
		double horzScrollOffset;
		#endregion
		protected ViewVisualData(IViewBase view) {
			View = view;
			OnZoomGestureCommand = new DelegateCommand<ZoomGestureEventArgs>(OnZoomGesture);
		}
		#region Properties
		/// <summary>
		/// Written only through UpdateResourcesCount.
		/// </summary>
		public double ResourcesCount {
			get { return resourcesCount; }
			private set { SetProperty(ref resourcesCount, value, () => ResourcesCount); }
		}
		/// <summary>
		/// Through BindableBase.SetProperty, each setter raises change notification and calls its
		/// On...Changed hook only when the stored value actually changes.
		/// </summary>
		public double CellWidth {
			get { return cellWidth; }
			set { SetProperty(ref cellWidth, value, () => CellWidth, OnCellWidthChanged); }
		}
		public double CellHeight {
			get { return cellHeight; }
			set { SetProperty(ref cellHeight, value, () => CellHeight, OnCellHeightChanged); }
		}
		public double VerticalScrollOffset {
			get { return vertScrollOffset; }
			set { SetProperty(ref vertScrollOffset, value, () => VerticalScrollOffset, OnVerticalScrollOffsetChanged); }
		}
		public double HorizontalScrollOffset {
			get { return horzScrollOffset; }
			set { SetProperty(ref horzScrollOffset, value, () => HorizontalScrollOffset, OnHorizontalScrollOffsetChanged); }
		}
		public DelegateCommand<ZoomGestureEventArgs> OnZoomGestureCommand { get; private set; }
		internal IViewBase View { get; private set; }
		IEnumerable<ICellContainerViewModel> IViewVisualData.AllCellContainers { get { return GetAllCellContainers(); } }
		/// <summary>
		/// Flattens the appointments of every container and skips containers whose Appointments is
		/// null.
		/// </summary>
		IEnumerable<AppointmentViewModel> IViewVisualData.AllAppointments {
			get { return GetAllCellContainers().Where((x) => x.Appointments != null).SelectMany((x) => x.Appointments); }
		}
		#endregion
		#region Abstract
		protected abstract IEnumerable<ICellContainerViewModel> GetAllCellContainers();		
		protected abstract IEnumerable<INavigationControlViewModel> GetNavigationControlViewModels();
		protected abstract void CreateCellContainers();
		#endregion
		#region Methods
		/// <summary>
		/// Does nothing when there is no view, no visible resource, or no navigation-control view
		/// model. Otherwise it asks the calculator which resources should show buttons. The target
		/// appointments are computed only if at least one resource shows buttons; if none does, the
		/// list stays empty.
		/// </summary>
		public void UpdateNavigationButtons(SchedulerControl scheduler) {
			if (View == null)
				return;
			IList<ResourceItem> resources = View.VisibleResources;
			if (resources == null || resources.Count == 0)
				return;
			if (GetNavigationControlViewModels().Count() != 0) {
				List<NavigationButtonViewInfo> navigationButtonViewInfo = new List<NavigationButtonViewInfo>();
				WpfNavigationButtonCalculator navigationButtonCalculator = WpfNavigationButtonCalculator.Create(scheduler);
				Dictionary<ResourceItem, bool> showInteractionButtonByResource = navigationButtonCalculator.CalculateVisibility();
				if (showInteractionButtonByResource.Count(nbv => nbv.Value) > 0) {
					navigationButtonViewInfo = navigationButtonCalculator.Calculate();
				}
				// Intervals are ordered by Start. With starts on Mon, Tue and Wed, the back button
				// can appear only on Mon view models and the next button only on Wed ones. When
				// there is a single interval, both buttons can appear on it.
				TimeInterval firstInterval = GetNavigationControlViewModels().Select(vm => vm.Interval).OrderBy(ti => ti.Start).First();
				TimeInterval lastInterval = GetNavigationControlViewModels().Select(vm => vm.Interval).OrderBy(ti => ti.Start).Last();
				foreach (var vm in GetNavigationControlViewModels()) {
					// Each button is shown only when its resource's visibility flag is true. The
					// command then selects the previous or next appointment found for that
					// resource.
					vm.ShowBackNavigationButton = showInteractionButtonByResource[vm.Resource] && vm.Interval.Equals(firstInterval);
					if (vm.ShowBackNavigationButton)
						vm.GoBackCommand = new SelectAppointmentCommand(scheduler, navigationButtonViewInfo.First(vi => vi.Resource == vm.Resource).PreviousAppointment);
					vm.ShowNextNavigationButton = showInteractionButtonByResource[vm.Resource] && vm.Interval.Equals(lastInterval);
					if (vm.ShowNextNavigationButton)
						vm.GoNextCommand = new SelectAppointmentCommand(scheduler, navigationButtonViewInfo.First(vi => vi.Resource == vm.Resource).NextAppointment);
				}
			}
		}
		public virtual void UpdateMoreButtons(SchedulerControl scheduler) {
		}
		public virtual void SetFirstVisibleResourceIndex() {
		}
		/// <summary>
		/// Returns a cell only when exactly one container that has a selection intersects the
		/// selected interval, and exactly one of its cells is selected. If two cells are selected,
		/// the loop returns null as soon as it meets the second.
		/// </summary>
		internal virtual CellViewModel GetSingleSelectedCell() {
			var query = GetAllCellContainers().Where(x => x.CellSelection != null).Where(x => x.Interval.IntersectsWithExcludingBounds(View.SelectedInterval));
			if (!query.IsSingle())
				return null;
			CellViewModel result = null;
			foreach (CellViewModel cell in query.First().Cells) {
				if (cell.IsSelected) {
					if (result != null)
						return null;
					result = cell;
				}
			}
			return result;
		}
		protected internal virtual void UpdateCurrentTime() {
		}
		protected virtual void OnVerticalScrollOffsetChanged() {
		}
		protected virtual void OnHorizontalScrollOffsetChanged() {
		}
		protected void UpdateCellSelection() {
			IEnumerable<ICellContainerViewModel> query = GetAllCellContainers();
			foreach (ICellContainerViewModel container in query)
				UpdateContainerSelection(container);
		}
		/// <summary>
		/// Containers of any other resource lose their selection. Containers of the selected
		/// resource get the whole selected interval, whatever their own interval is.
		/// </summary>
		protected virtual void UpdateContainerSelection(ICellContainerViewModel container) {
			if (container.Resource != View.SelectedResource) {
				container.CellSelection = null;
				return;
			}
			container.CellSelection = View.SelectedInterval;
		}		
		protected virtual void EnsureIntervalVisible(DateTimeRange range) {
		}
		protected virtual void MakeAppointmentVisible(AppointmentItem appointment) {
		}
		protected virtual void OnCellWidthChanged() {
		}
		protected virtual void OnCellHeightChanged() {
		}
		/// <summary>
		/// Searches only containers whose interval intersects the appointment's interval, then
		/// returns the first view model whose Appointment is == to the item, or null if there is
		/// none.
		/// </summary>
		protected virtual AppointmentViewModel FindAppointmentViewModel(AppointmentItem appointment) {
			return FindCellContainers(appointment.Interval).Where(x => x.Appointments != null).SelectMany(x => x.Appointments).
				FirstOrDefault((aptViewModel) => aptViewModel.Appointment == appointment);
		}
		protected void UpdateResourcesCount() {
			IList<ResourceItem> resources = View.VisibleResources;
			// A null resource list counts as 0.
			ResourcesCount = resources == null ? 0 : resources.Count;
		}
		#endregion
		#region Event handlers
		/// <summary>
		/// A pinch with scale below 0.9 (e.g. 0.8) switches to the next view, and above 1.1 to the
		/// previous one. Values from 0.9 to 1.1 do nothing.
		/// </summary>
		void OnZoomGesture(ZoomGestureEventArgs ea) {
			double scale = ea.Scale;
			if (scale < 0.9)
				View.SwitchToNextView();
			else if (scale > 1.1)
				View.SwitchToPrevView();
		}
		#endregion
		/// <summary>
		/// Right after creation, a non-forced invalidation refreshes only the containers whose
		/// state is Dirty.
		/// </summary>
		void IViewVisualData.CreateCellContainers() {
			CreateCellContainers();
			((IViewVisualData)this).InvalidateCells(false);
		}
		void IViewVisualData.UpdateCellSelection() {
			UpdateCellSelection();
		}
		void IViewVisualData.CreateDragAppointments(ILayoutContext layoutContext, IAppointmentDragResizeContext dragContext) {
			// Empty containers are skipped here and in the label-colour, status-brush and
			// drag-marking members below.
			GetAllCellContainers().Where(c => c.State != ContainerState.Empty).ForEach(c => c.CreateDragAppointments(layoutContext, dragContext));
		}
		void IViewVisualData.ClearDragAppointments() {
			GetAllCellContainers().Where(c => c.State != ContainerState.Empty).ForEach(c => c.ClearDragAppointments());
		}
		/// <summary>
		/// With force set, every container is invalidated; otherwise only Dirty ones are.
		/// </summary>
		void IViewVisualData.InvalidateCells(bool force) {
			if (force) {
				GetAllCellContainers().ForEach(c => c.InvalidateCells());
				return;
			}
			GetAllCellContainers().Where(c => c.State == ContainerState.Dirty).ForEach(c => c.InvalidateCells());
		}
		void IViewVisualData.InvalidateAppointments() {
			// Only containers in the LayoutContextProcessed state rebuild their appointments.
			GetAllCellContainers().Where(c => c.State == ContainerState.LayoutContextProcessed).ForEach(c => c.InvalidateAppointments());
		}
		void IViewVisualData.UpdateAppointmentLabelColors() {
			GetAllCellContainers().Where(c => c.State != ContainerState.Empty).ForEach(c => c.UpdateAppointmentLabelColors());
		}
		void IViewVisualData.UpdateAppointmentStatusBrushes() {
			GetAllCellContainers().Where(c => c.State != ContainerState.Empty).ForEach(c => c.UpdateAppointmentStatusBrushes());
		}
		void IViewVisualData.MarkAppointmentsForDrag(DragDropEffects effects) {
			GetAllCellContainers().Where(c => c.State != ContainerState.Empty).ForEach(c => c.MarkDragAppointments(effects));
		}
		void IViewVisualData.MakeAppointmentVisible(AppointmentItem appointment) {
			MakeAppointmentVisible(appointment);
		}
		AppointmentViewModel IViewVisualData.FindAppointmentViewModel(AppointmentItem appointmentItem) {
			return FindAppointmentViewModel(appointmentItem);
		}
		/// <summary>
		/// Used by FindAppointmentViewModel to narrow the search to containers that overlap the
		/// given interval.
		/// </summary>
		IEnumerable<ICellContainerViewModel> FindCellContainers(TimeInterval interval) {
			return GetAllCellContainers().Where(cc => cc.Interval.IntersectsWithExcludingBoundsEx(interval));
		}
		void IViewVisualData.EnsureIntervalVisible(DevExpress.Mvvm.DateTimeRange range) {
			EnsureIntervalVisible(range);
		}
	}
}
