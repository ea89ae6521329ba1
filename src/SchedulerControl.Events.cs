/*
 * Declares the scheduler's public events and the internal methods that raise them, each doing
 * nothing when there are no subscribers. Adding or removing a CustomWorkTime handler refreshes the
 * active view's intervals and applies a view change, so work times are computed again. It also
 * picks a themed context menu from the hit-test result and builds the menu shown after a drag to
 * move, copy or cancel the drop.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Scheduling.Common;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.Themes;

namespace DevExpress.Xpf.Scheduling {
	public partial class SchedulerControl {
		/// <summary>
		/// The menu this code last set; comparing it with ContextMenu tells a menu set here apart
		/// from one set elsewhere.
		/// </summary>
		ContextMenu hitContextMenu;
		[Category("Events")]
		public event ValueChangedEventHandler<bool> IsDataManipulationAllowedChanged;
		[Category("Events")]
		public event VisibleIntervalsChangedEventHandler VisibleIntervalsChanged;
		[Category("Events")]
		public event EventHandler AppointmentDatesChanged;
		[Category("Events")]
		public event EventHandler<CustomWorkTimeEventArgs> CustomWorkTime {
			// Each subscription change recalculates the view, because the work times depend on
			// which handlers are attached.
			add {
				customWorkTime += value;
				OnCustomWorkTimeChanged();
			}
			remove {
				customWorkTime -= value;
				OnCustomWorkTimeChanged();
			}
		}
		[Category("Events")]
		public event EventHandler<AppointmentItemOperationEventArgs> CustomAllowAppointmentCreate;
		[Category("Events")]
		public event EventHandler<AppointmentItemOperationEventArgs> CustomAllowAppointmentEdit;
		[Category("Events")]
		public event EventHandler<AppointmentItemOperationEventArgs> CustomAllowAppointmentDelete;
		[Category("Events")]
		public event EventHandler<AppointmentItemOperationEventArgs> CustomAllowAppointmentCopy;
		[Category("Events")]
		public event EventHandler<AppointmentItemOperationEventArgs> CustomAllowAppointmentDrag;
		[Category("Events")]
		public event EventHandler<AppointmentItemOperationEventArgs> CustomAllowAppointmentDragBetweenResources;
		[Category("Events")]
		public event EventHandler<AppointmentItemOperationEventArgs> CustomAllowAppointmentResize;
		[Category("Events")]
		public event EventHandler<AppointmentItemOperationEventArgs> CustomAllowInplaceEditor;
		[Category("Events")]
		public event EventHandler<AppointmentItemDragDropEventArgs> AppointmentDrag;
		[Category("Events")]
		public event EventHandler<AppointmentItemDragDropEventArgs> AppointmentDrop;
		[Category("Events")]
		public event EventHandler<AppointmentItemResizeEventArgs> AppointmentResize;
		[Category("Events")]
		public event EventHandler<AppointmentItemCancelEventArgs> BeforeAppointmentItemDelete;
		[Category("Events")]
		public event EventHandler<AppointmentItemConflictEventArgs> AppointmentItemConflict;
		/// <summary>
		/// Shared helper for the generic events that passes this control as the sender.
		/// </summary>
		void Raise<T>(EventHandler<T> handler, T e) {
			if(handler != null)
				handler(this, e);
		}
		void RaiseIsDataManipulationAllowedChanged(bool oldValue, bool newValue) {
			if(IsDataManipulationAllowedChanged != null)
				IsDataManipulationAllowedChanged(this, new ValueChangedEventArgs<bool>(oldValue, newValue));
		}
		/// <summary>
		/// Skipped when there are no visible intervals; handlers get a copied list of them.
		/// </summary>
		void RaiseVisibleIntervalsChanged() {
			if(VisibleIntervalsChanged != null && VisibleIntervals != null)
				VisibleIntervalsChanged(this, new VisibleIntervalsChangedEventArgs(VisibleIntervals.ToList()));
		}
		void RaiseAppointmentDatesChanged() {
			if(AppointmentDatesChanged != null)
				AppointmentDatesChanged(this, EventArgs.Empty);
		}
		/// <summary>
		/// Ignored before initialisation or when there is no active view.
		/// </summary>
		void OnCustomWorkTimeChanged() {
			if(!IsInitialized || ActiveView == null)
				return;
			ActiveView.Update(UpdateActions.UpdateIntervals);
			QueueOrRunApplyChanges(SchedulerChangeType.ActiveViewChanged);
		}
		internal void RaiseCustomAllowAppointmentCreate(AppointmentItemOperationEventArgs e) {
			Raise(CustomAllowAppointmentCreate, e);
		}
		internal void RaiseCustomAllowAppointmentEdit(AppointmentItemOperationEventArgs e) {
			Raise(CustomAllowAppointmentEdit, e);
		}
		internal void RaiseCustomAllowAppointmentDelete(AppointmentItemOperationEventArgs e) {
			Raise(CustomAllowAppointmentDelete, e);
		}
		internal void RaiseCustomAllowAppointmentCopy(AppointmentItemOperationEventArgs e) {
			Raise(CustomAllowAppointmentCopy, e);
		}
		internal void RaiseCustomAllowAppointmentDrag(AppointmentItemOperationEventArgs e) {
			Raise(CustomAllowAppointmentDrag, e);
		}
		internal void RaiseCustomAllowAppointmentDragBetweenResources(AppointmentItemOperationEventArgs e) {
			Raise(CustomAllowAppointmentDragBetweenResources, e);
		}
		internal void RaiseCustomAllowAppointmentResize(AppointmentItemOperationEventArgs e) {
			Raise(CustomAllowAppointmentResize, e);
		}
		internal void RaiseCustomAllowInplaceEditor(AppointmentItemOperationEventArgs e) {
			Raise(CustomAllowInplaceEditor, e);
		}
		internal void RaiseAppointmentDrag(AppointmentItemDragDropEventArgs e) {
			Raise(AppointmentDrag, e);
		}
		internal void RaiseAppointmentDrop(AppointmentItemDragDropEventArgs e) {
			Raise(AppointmentDrop, e);
		}
		internal void RaiseAppointmentResize(AppointmentItemResizeEventArgs e) {
			Raise(AppointmentResize, e);
		}
		internal void RaiseBeforeAppointmentItemDelete(AppointmentItemCancelEventArgs e) {
			Raise(BeforeAppointmentItemDelete, e);
		}
		/// <summary>
		/// Tells whether any handler is attached, so a caller can check before preparing the
		/// arguments.
		/// </summary>
		internal bool CanRaiseAppointmentItemConflictEvent() {
			return AppointmentItemConflict != null;
		}
		internal void RaiseAppointmentItemConflictEvent(AppointmentItemConflictEventArgs e) {
			Raise(AppointmentItemConflict, e);
		}
		internal void CalculateContextMenu(SchedulerHitTestType hitTestType) {
			// A menu that the application set itself is left alone.
			if(ContextMenu != null && ContextMenu != hitContextMenu)
				return;
			// The checks run in the order appointment, ruler, interval, so a hit flagged as both
			// an appointment and an interval gets the appointment menu.
			if((hitTestType & SchedulerHitTestType.Appointment) != 0)
				hitContextMenu = FindContextMenu(SchedulerThemeKeys.ContextMenu_Appointment);
			else if((hitTestType & SchedulerHitTestType.Ruler) != 0)
				hitContextMenu = FindContextMenu(SchedulerThemeKeys.ContextMenu_TimeRuler);
			else if((hitTestType & SchedulerHitTestType.Interval) != 0)
				hitContextMenu = FindContextMenu(SchedulerThemeKeys.ContextMenu_Cell);
			else
				hitContextMenu = null;
			// When the hit matches none of the kinds, assigning null removes a menu this code had
			// set before.
			ContextMenu = hitContextMenu;
		}
		ContextMenu FindContextMenu(SchedulerThemeKeys key) {
			return TryFindResource(new SchedulerThemeKeyExtension() { ResourceKey = key }) as ContextMenu;
		}
		internal void OpenAppointmentDragContextMenu() {
			// The menu opens at the mouse pointer, relative to this control.
			ContextMenu menu = new ContextMenu() { PlacementTarget = this, Placement = PlacementMode.MousePoint };
			menu.Items.Add(CreateDropMenuItem(SchedulerStringId.MenuCmd_MoveAppointmentsOnDrop, DragDropEffects.Move));
			menu.Items.Add(CreateDropMenuItem(SchedulerStringId.MenuCmd_CopyAppointmentsOnDrop, DragDropEffects.Copy));
			menu.Items.Add(new Separator());
			// Cancel has no click handler, so choosing it only closes the menu.
			menu.Items.Add(CreateDropMenuItem(SchedulerStringId.MenuCmd_CancelDropAppointments, DragDropEffects.None));
			// Closing without a choice lets the drag restore what it changed; a menu item's Click comes
			// only after the menu has closed, so the check waits for it.
			menu.Closed += (s, e) => Dispatcher.BeginInvoke(new Action(AppointmentDragBehavior.OnContextMenuClosed), DispatcherPriority.Input);
			menu.IsOpen = true;
		}
		/// <summary>
		/// The header text comes from the localizer by id, and Move or Copy forces the drop with
		/// that effect when clicked.
		/// </summary>
		MenuItem CreateDropMenuItem(SchedulerStringId id, DragDropEffects effects) {
			MenuItem item = new MenuItem() { Header = SchedulerLocalizer.GetString(id) };
			if(effects != DragDropEffects.None)
				item.Click += (s, e) => AppointmentDragBehavior.ForceDrop(effects);
			return item;
		}
	}
}
