/*
 * Turns pointer hits on scheduler cells into new times and resources for a group of dragged
 * appointment view models, where index 0 of the context's view models is the primary and the rest
 * follow it. An initialize method runs first and records the hit time. For drags started inside
 * the scheduler, it also records where the primary start sits relative to the pointer and to its
 * cell. Calculate then refreshes the hit time and time scale, moves the primary, and moves each
 * secondary to a resource chosen by the shared resource calculator, stopping at the first refusal.
 * Subclasses supply the hit-time mapping, the time scale choice and the time shifts, and
 * GetChangedAppointments collects the edited results.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using DevExpress.Utils;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Internal {
	internal abstract class AppointmentDragCalculatorBase {
		readonly DragViewModelResourceCalculatorBase resourceCalculator;
		protected AppointmentDragCalculatorBase(DragViewModelResourceCalculatorBase resourceCalculator) {
			Guard.ArgumentNotNull(resourceCalculator, "resourceCalculator");
			this.resourceCalculator = resourceCalculator;
		}
		internal DragViewModelResourceCalculatorBase ResourceCalculator { get { return resourceCalculator; } }
		protected abstract Boolean SupportPreciseMode { get; }
		/// <summary>
		/// Example: the primary starts at 9:30 in a cell starting at 9:00 and the pointer maps to
		/// 9:45, so StartDelta is 0:15 and Offset is 0:30. When no hit time can be derived, the
		/// method returns false and leaves the context untouched.
		/// </summary>
		public bool InternalInitialize(AppointmentDragContext context) {
			AppointmentDragResizeViewModel viewModel = context.ViewModels[0];
			DateTime? mouseHitTime = CreateMouseHitTime(viewModel.Scheduler, context.PrimaryCellHitInfo);
			if(mouseHitTime.HasValue) {
				DateTime sourceTime = viewModel.Start;
				context.MouseHitTime = (DateTime)mouseHitTime;
				context.PrimaryAppointmentStartDelta = context.MouseHitTime - sourceTime;
				context.PrimaryAppointmentOffset = sourceTime - context.PrimaryCellHitInfo.ViewModel.Interval.Start;
				return true;
			}
			return false;
		}
		/// <summary>
		/// Drops from outside start with zero deltas. The hit time is the precise pointer time only
		/// when the subclass supports precise mode and the context asks for it; otherwise it is the
		/// start of the hit cell.
		/// </summary>
		public bool ExternalInitialize(AppointmentDragContext context) {
			AppointmentDragResizeViewModel viewModel = context.ViewModels[0];
			ISchedulerHitInfo hitInfo = context.PrimaryCellHitInfo;
			context.PrimaryAppointmentStartDelta = TimeSpan.Zero;
			context.PrimaryAppointmentOffset = TimeSpan.Zero;
			if(hitInfo == null) return false;
			if(this.SupportPreciseMode && context.Mode == AppointmentDragResizeMode.Precise) {
				DateTime? startHitTime = CreateMouseHitTime(viewModel.Scheduler, hitInfo);
				if(startHitTime == null) return false;
				context.MouseHitTime = (DateTime)startHitTime;
				return true;
			}
			context.MouseHitTime = hitInfo.ViewModel.Interval.Start;
			return true;
		}
		/// <summary>
		/// Because of the &amp;&amp;, ChangeTime never runs when no hit time could be derived.
		/// </summary>
		public bool Calculate(AppointmentDragContext context, ITimeScale baseTimeScale, IList<ResourceItem> visibleResources) {
			return CalculateTime(context, baseTimeScale) &&
				ChangeTime(context, baseTimeScale, visibleResources); 
		}
		public IList<AppointmentItem> GetChangedAppointments(AppointmentDragContext context) {
			IList<AppointmentDragResizeViewModel> viewModels = context.ViewModels;
			Int32 viewModelsCount = viewModels.Count;
			List<AppointmentItem> appointments = new List<AppointmentItem>();
			for(Int32 i = 0; i < viewModelsCount; i++)
				appointments.Add(viewModels[i].GetChangedAppointment());
			return appointments;
		}
		internal Boolean CalculateTime(AppointmentDragContext context, ITimeScale baseTimeScale) {
			ISchedulerHitInfo primaryCellHitInfo = context.PrimaryCellHitInfo;
			DateTime? mouseHitTime = CreateMouseHitTime(context.ViewModels[0].Scheduler, primaryCellHitInfo);
			if(mouseHitTime == null)
				return false;
			ITimeScale actualTimeScale = GetActualTimeScale(context, baseTimeScale);
			context.HitTimeScale = actualTimeScale;
			context.MouseHitTime = (DateTime)mouseHitTime;
			return true;
		}
		/// <summary>
		/// The primary is placed first because secondaries are shifted from it. On the first failed
		/// check the method returns false, and view models changed so far keep their new values.
		/// </summary>
		internal Boolean ChangeTime(AppointmentDragContext context, ITimeScale baseTimeScale, IList<ResourceItem> visibleResources) {
			List<AppointmentDragResizeViewModel> viewModels = context.ViewModels;
			AppointmentDragResizeViewModel primaryViewModel = viewModels[0];
			ResourceItem actualPrimaryResource = context.PrimaryCellHitInfo.ViewModel.Resource;
			if(!context.AllowDragBetweenResources && primaryViewModel.CheckChangeResource(actualPrimaryResource))
				return false;
			ChangePrimaryViewModelTime(context, baseTimeScale);
			primaryViewModel.Resource = actualPrimaryResource;
			CalculateEditedAppointment(primaryViewModel, context);
			if(!primaryViewModel.CanEditedAppointmentApply)
				return false;
			// The shared calculator context is filled once per call. CurrentResource is then reset
			// for each secondary before CreateResource picks that secondary's target.
			DragViewModelResourceCalculatorContext resourceCalculatorContext = this.resourceCalculator.Context;
			resourceCalculatorContext.VisibleResources = visibleResources;
			resourceCalculatorContext.OldPrimaryResource = primaryViewModel.SourceResource;
			resourceCalculatorContext.NewPrimaryResource = actualPrimaryResource;
			Int32 viewModelCount = viewModels.Count;
			for(Int32 i = 1; i < viewModelCount; i++) {
				AppointmentDragResizeViewModel viewModel = viewModels[i];
				ResourceItem sourceResource = viewModel.SourceResource;
				resourceCalculatorContext.CurrentResource = sourceResource;
				ResourceItem actualResource = this.resourceCalculator.CreateResource();
				// With dragging between resources off, every secondary must keep its own resource.
				if(!context.AllowDragBetweenResources && viewModel.CheckChangeResource(actualResource))
					return false;
				viewModel.Resource = actualResource;
				ChangeSecondaryViewModelTime(context, baseTimeScale, viewModel);
				CalculateEditedAppointment(viewModel, context);
				if(!viewModel.CanEditedAppointmentApply)
					return false;
			}
			return true;
		}
		protected abstract void ChangePrimaryViewModelTime(AppointmentDragContext context, ITimeScale baseTimeScale);
		protected abstract void ChangeSecondaryViewModelTime(AppointmentDragContext context, ITimeScale baseTimeScale, AppointmentDragResizeViewModel secondaryViewModel);
		protected abstract ITimeScale GetActualTimeScale(AppointmentDragContext context, ITimeScale baseTimeScale);
		protected abstract DateTime? CreateMouseHitTime(SchedulerControl scheduler, ISchedulerHitInfo cellHitInfo);
		/// <summary>
		/// With the example above, hitting a cell that starts at 11:00 gives 11:30, so the
		/// appointment keeps its place inside the cell.
		/// </summary>
		internal DateTime CreatePrimaryStartTime(AppointmentDragContext context) {
			return context.PrimaryCellHitInfo.ViewModel.Interval.Start + context.PrimaryAppointmentOffset;
		}
		/// <summary>
		/// Copy mode and the external flag must be set before the view model recomputes its edited
		/// appointment.
		/// </summary>
		void CalculateEditedAppointment(AppointmentDragResizeViewModel viewModel, AppointmentDragContext context) {
			viewModel.CopyAppointment = context.CurrentEffects == DragDropEffects.Copy;
			viewModel.IsExternalDragDrop = context.IsExternalDragDrop;
			viewModel.CalculateEditedAppointment();
		}
	}
}
