/*
 * Builds positioned appointment view models for a cell container. Each interval/resource pair is
 * walked, and each appointment is mapped to a cell range and an interval. The sequence is cut into
 * overlap groups, and an AppointmentIndexesCalculator assigns columns within each group. Cell and
 * column indexes are finally turned into Row/RowSpan and Column/ColumnSpan. The stretched subclass
 * differs only in the index calculator it creates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Drawing;
using System.Collections.ObjectModel;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.XtraScheduler.Native;
using System.Windows;

namespace DevExpress.Xpf.Scheduling.Internal {
	class AppointmentViewModelsCalculator {
		readonly IViewBase viewProperties;
		readonly SnapToCellsMode snapToCells;
		public AppointmentViewModelsCalculator(IViewBase viewProperties, SnapToCellsMode snapToCells, double appointmentMinHeight, double cellHeight) {
			this.viewProperties = viewProperties;
			this.snapToCells = snapToCells;
			this.AppointmentMinHeight = appointmentMinHeight;
			this.CellHeight = cellHeight;
		}
		protected double CellHeight { get; private set; }
		protected double AppointmentMinHeight { get; private set; }
		/// <summary>
		/// Indexed by cell index; entries start at -1 and are raised only when canBreak is true.
		/// The array is rebuilt on every call.
		/// </summary>
		public double[] MaxIndexPositionByCells { get; private set; }
		internal IAppointmentDragResizeContext DragContext { get; set; }
		IViewBase ViewProperties { get { return this.viewProperties; } }
		SnapToCellsMode SnapToCells { get { return this.snapToCells; } }
		#region CalculateAppointmentViewModels
		public IEnumerable<AppointmentViewModel> CalculateAppointmentViewModels(Func<IntervalResourcePair, IEnumerable<AppointmentItem>> getAppointments, ICellContainerViewModel cellsContainer, int maxIndex, bool canBreak) {
			ObservableCollection<AppointmentViewModel> viewModels = new ObservableCollection<AppointmentViewModel>();
			DateTime maxEnd = DateTime.MinValue;
			int lastGroupStart = 0;
			AppointmentIndexesCalculator calculator = CreateAppointmentIndexesCalculator();
			// An appointment starting before the previous pair's interval end is skipped, so one
			// returned for several consecutive pairs is laid out once.
			DateTime intervalStart = DateTime.MinValue;
			// The cell search resumes from the previous appointment's first cell instead of
			// scanning from zero.
			int currentMinFirstCellIndex = 0;
			MaxIndexPositionByCells = Enumerable.Repeat(-1.0, cellsContainer.IntervalResources.Count()).ToArray();
			foreach (var pair in cellsContainer.IntervalResources) {
				IEnumerable<AppointmentItem> allIntervalAppointments = getAppointments.Invoke(pair);
				foreach(AppointmentItem appointment in allIntervalAppointments) {
					if (appointment.Start < intervalStart)
						continue;
					AppointmentViewModel viewModel = CreateViewModel(appointment, pair.Resource);
					CalculateIntermediateViewInfo(viewModel, cellsContainer, currentMinFirstCellIndex);
					AppointmentViewModel.AppointmentIntermediateLayoutViewInfo intermediateInfo = viewModel.IntermediateViewInfo;
					TimeInterval interval = viewModel.Interval;
					currentMinFirstCellIndex = intermediateInfo.FirstCellIndex;
					// Example: with maxEnd at 10:00, an appointment 10:00–11:00 opens a new group,
					// but a zero-length one at 10:00 stays in the current group.
					bool isDifferentGroup = maxEnd < interval.Start || maxEnd == interval.Start && interval.Start != interval.End;
					if (isDifferentGroup) {
						if (viewModels.Count != 0) {
							int newGroupStart = viewModels.Count;
							// Closes the previous group: every view model from lastGroupStart up
							// to the new one gets that group's column count. A fresh, empty
							// calculator then starts the next group.
							calculator.CalculateFinalAppointmentsIndexes(viewModels, lastGroupStart, newGroupStart);
							calculator = CreateAppointmentIndexesCalculator();
							lastGroupStart = newGroupStart;
						}
					}
					calculator.CalculatePreliminaryAppointmentIndexes(intermediateInfo, maxIndex);
					// The requested column is recorded even when it exceeds maxIndex, so the
					// per-cell maximum shows overflow.
					if (canBreak) {
						for (int idx = intermediateInfo.FirstCellIndex; idx <= intermediateInfo.LastCellIndex; idx++) {
							MaxIndexPositionByCells[idx] = Math.Max(MaxIndexPositionByCells[idx], intermediateInfo.FirstIndexPosition);
						}
					}
					// No column within maxIndex was free. With canBreak and Always snapping, the
					// rest of this pair's appointments are abandoned; otherwise only this one is
					// skipped. In both cases it is not added and maxEnd is unchanged.
					if (intermediateInfo.FirstIndexPosition > maxIndex) {
						if (!canBreak || this.SnapToCells != SnapToCellsMode.Always)
							continue;
						break;
					}
					maxEnd = DateTimeHelper.Max(interval.End, maxEnd);
					viewModels.Add(viewModel);
				}
				intervalStart = pair.Interval.End;
			}
			// Finalizes the group still open; with no view models the range is empty.
			calculator.CalculateFinalAppointmentsIndexes(viewModels, lastGroupStart, viewModels.Count);
			CalculatePreliminaryAppointmentLayout(viewModels);
			return viewModels;
		}
		protected virtual AppointmentIndexesCalculator CreateAppointmentIndexesCalculator() {
			return new AppointmentIndexesCalculator();
		}
		AppointmentViewModel CreateViewModel(AppointmentItem appointment, ResourceItem resource) {
			ObservableCollection<ResourceItem> resources = new ObservableCollection<ResourceItem>();
			// Without sharing, only the pair's resource is listed. With sharing, the list is built
			// from the appointment's own ids, and stays empty when ResourceIds is null.
			if (!this.ViewProperties.ResourceSharing) {
				resources.Add(resource);
			} else {
				if (appointment.ResourceIds != null) {
					foreach (object id in appointment.ResourceIds) {
						resources.Add(this.ViewProperties.GetResourceById(id));
					}
				}
			}
			AppointmentLabelItem label = this.ViewProperties.GetLabelById(appointment.LabelId);
			AppointmentStatusItem status = this.ViewProperties.GetStatusById(appointment.StatusId);
			bool selected = this.ViewProperties.IsAppointmentSelected(appointment);
			AppointmentViewModel result = new AppointmentViewModel(appointment, resource, resources, label, status, selected);
			if (DragContext != null)
				UpdateDragViewModel(result);
			return result;
		}
		/// <summary>
		/// During a drag or resize, copies the edited occurrence type into the recurrence icons and
		/// disables dropping when the dragged copy conflicts. A Normal type leaves the icons as
		/// constructed.
		/// </summary>
		void UpdateDragViewModel(AppointmentViewModel viewModel) {
			AppointmentDragResizeViewModel current = DragContext.FindViewModel(viewModel.Appointment);
			if (current == null)
				return;
			AppointmentType editedType = current.EditedAppointmentType;
			if (editedType != AppointmentType.Normal) {
				viewModel.ShowChangedRecurrenceImage = editedType == AppointmentType.ChangedOccurrence;
				viewModel.ShowRecurrenceImage = editedType == AppointmentType.Occurrence;
			}
			if (current.HasConflicts)
				viewModel.DragDropEffects = DragDropEffects.None;
		}
		void CalculateIntermediateViewInfo(AppointmentViewModel viewModel, IContinuousCells cellsContainer, int minFirstCellIndex) {
			AppointmentItem appointment = viewModel.Appointment;
			AppointmentViewModel.AppointmentIntermediateLayoutViewInfo intermediateInfo = viewModel.IntermediateViewInfo;
			intermediateInfo.CellIndexes = CalculateCellIndexes(appointment, cellsContainer, minFirstCellIndex);
			double startOffset, endOffset;
			TimeInterval interval = CalculateViewInfoInterval(viewModel, cellsContainer, out startOffset, out endOffset);
			intermediateInfo.Interval.Start = interval.Start;
			intermediateInfo.Interval.End = interval.End;
			intermediateInfo.StartRelativeOffset = startOffset;
			// Stores the unused fraction of the last cell; for example, an end at 0.25 of that
			// cell gives 0.75.
			intermediateInfo.EndRelativeOffset = 1 - endOffset;
			// A border is shown only where the appointment's own start or end lies inside the
			// laid-out interval, so pieces cut at the container edge stay open.
			intermediateInfo.HasStartBorder = appointment.Start >= interval.Start;
			intermediateInfo.HasEndBorder = appointment.End <= interval.End;
		}
		AppointmentCellIndexes CalculateCellIndexes(AppointmentItem appointment, IContinuousCells cellsContainer, int minFirstCellIndex) {
			IList cells = ((ICellContainerViewModel)cellsContainer).Cells;
			int count = cells.Count;
			// Picks the first cell, from minFirstCellIndex onward, whose end is after the
			// appointment start. If none matches, the last cell visited is kept.
			int firstCellIndex = minFirstCellIndex;
			for (int i = firstCellIndex; i < count; i++) {
				firstCellIndex = i;
				CellViewModel cellViewModel = cells[firstCellIndex] as CellViewModel;
				if (appointment.Start < cellViewModel.Interval.End)
					break;
			}
			int lastCellIndex = firstCellIndex;
			// Extends over later cells that start before the appointment end. Example with hourly
			// cells 9, 10 and 11: 9:30–10:00 stays in cell 9, because cell 10 starts at 10:00.
			for (int i = lastCellIndex + 1; i < count; i++) {
				CellViewModel cellViewModel = cells[i] as CellViewModel;
				if (appointment.End <= cellViewModel.Interval.Start)
					break;
				lastCellIndex = i;
			}
			return new AppointmentCellIndexes(firstCellIndex, lastCellIndex);
		}
		TimeInterval CalculateViewInfoInterval(AppointmentViewModel viewModel, IContinuousCells cellsContainer, out double startOffset, out double endOffset) {
			startOffset = 0.0;
			endOffset = 1.0;
			AppointmentViewModel.AppointmentIntermediateLayoutViewInfo intermediateInfo = viewModel.IntermediateViewInfo;
			TimeInterval firstCellInterval = cellsContainer.GetIntervalByIndex(intermediateInfo.FirstCellIndex);
			TimeInterval lastCellInterval = cellsContainer.GetIntervalByIndex(intermediateInfo.LastCellIndex);
			TimeInterval fullInterval = new TimeInterval(firstCellInterval.Start, lastCellInterval.End);
			// Snapped appointments fill whole cells and keep offsets 0 and 1.
			if (ShouldSnapToCells(intermediateInfo))
				return fullInterval;
			AppointmentItem appointment = viewModel.Appointment;
			TimeInterval originalInterval = new TimeInterval(appointment.Start, appointment.End);
			TimeInterval interval = originalInterval.Intersect(fullInterval);
			startOffset = CalculateOffset(interval.Start, firstCellInterval);
			endOffset = CalculateOffset(interval.End, lastCellInterval);
			if (this.CellHeight <= 0.0)
				return interval;
			if (this.AppointmentMinHeight <= 0.0)
				return interval;
			// Minimum height in cell units, capped at one cell; for example, 10 / 40 gives 0.25.
			// The height uses cell indexes, so it spans across cells.
			double minHeight = Math.Min(1.0, this.AppointmentMinHeight / this.CellHeight);
			double height = intermediateInfo.LastCellIndex + endOffset - intermediateInfo.FirstCellIndex - startOffset;
			if (height >= minHeight)
				return interval;
			endOffset += minHeight - height;
			// If growing the end spills past the cell, the start moves up instead. Example: start
			// 0.9, end 0.95, minimum 0.25; end becomes 1.15, so start drops to 0.75 and end clamps
			// to 1.
			if (endOffset > 1) {
				startOffset -= endOffset - 1;
				interval.Start = CalculateDateTimeFromOffset(startOffset, firstCellInterval);
			}
			endOffset = Math.Min(1, endOffset);
			interval.End = CalculateDateTimeFromOffset(endOffset, lastCellInterval);
			return interval;
		}
		DateTime CalculateDateTimeFromOffset(double offset, TimeInterval interval) {
			DateTime start = interval.Start;
			if (offset == 0)
				return start;
			long duration = interval.Duration.Ticks;
			// The cell's tick duration is scaled by the offset, and the cast truncates toward
			// zero.
			return start.AddTicks((Int64)(duration * offset));
		}
		double CalculateOffset(DateTime start, TimeInterval interval) {
			Int64 duration = interval.Duration.Ticks;
			if (duration == 0)
				return 0;
			Int64 diff = start.Ticks - interval.Start.Ticks;
			double result = (double)diff / (double)duration;
			// Times before the cell start are clamped to 0; values above 1 are not clamped.
			return Math.Max(0, result);
		}
		bool ShouldSnapToCells(AppointmentViewModel.AppointmentIntermediateLayoutViewInfo info) {
			// Auto snaps only appointments whose first and last cell indexes differ by less than
			// 2.
			return SnapToCells == SnapToCellsMode.Always || (SnapToCells == SnapToCellsMode.Auto && (info.LastCellIndex - info.FirstCellIndex < 2));
		}
		#region CalculatePreliminaryAppointmentLayout
		void CalculatePreliminaryAppointmentLayout(IEnumerable<AppointmentViewModel> viewModels) {
			foreach (AppointmentViewModel viewModel in viewModels) {
				CalculatePreliminaryAppointmentLayout(viewModel);
			}
		}
		/// <summary>
		/// Rows are measured in cells. Example: FirstCellIndex 2, StartRelativeOffset 0.5,
		/// LastCellIndex 3 and EndRelativeOffset 0.25 give Row 2.5 and RowSpan 3 − 0.25 − 2.5 + 1 =
		/// 1.25. ColumnsCount is the group's column count.
		/// </summary>
		void CalculatePreliminaryAppointmentLayout(AppointmentViewModel viewModel) {
			AppointmentViewModel.AppointmentIntermediateLayoutViewInfo intermediateInfo = viewModel.IntermediateViewInfo;
			int column = intermediateInfo.FirstIndexPosition;
			viewModel.Column = column;
			viewModel.ColumnSpan = intermediateInfo.LastIndexPosition - column + 1;
			viewModel.ColumnsCount = intermediateInfo.MaxIndexInGroup + 1;
			double row = intermediateInfo.FirstCellIndex + intermediateInfo.StartRelativeOffset;
			viewModel.Row = row;
			viewModel.RowSpan = intermediateInfo.LastCellIndex - intermediateInfo.EndRelativeOffset - row + 1;
		}
		#endregion
		#endregion
	}
	class StretchedAppointmentViewModelsCalculator : AppointmentViewModelsCalculator {
		public StretchedAppointmentViewModelsCalculator(IViewBase viewProperties, SnapToCellsMode snapToCells, double appointmentMinHeight, double cellHeight) :
			base(viewProperties, snapToCells, appointmentMinHeight, cellHeight) {
		}
		/// <summary>
		/// Each new group gets the stretched calculator from this override.
		/// </summary>
		protected override AppointmentIndexesCalculator CreateAppointmentIndexesCalculator() {
			return new StretchedAppointmentIndexesCalculator();
		}
	}
}
