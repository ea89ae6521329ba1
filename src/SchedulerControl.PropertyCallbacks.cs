/*
 * Helper logic and static dependency-property callbacks for SchedulerControl.
 * CalculateActiveViewIndexByDays picks a view for a set of selected days, using IsWholeWeekDays
 * and IsContinuousDays to classify them. Resource visibility drives both the appointment filter
 * and ActualGroupType. Removing appointment items force-closes the editing windows open for them.
 * The static On...PropertyChanged and Coerce... methods forward to instance handlers, to
 * CellSelectionController or to SchedulerComponentHelper.
 */
using System;
using System.Linq;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows;
using System.Windows.Markup;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Scheduling.Visual;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;
using DevExpress.Xpf.Utils.About;
using DevExpress.XtraScheduler.Internal;
namespace DevExpress.Xpf.Scheduling {
	#region SchedulerControl
	[
	TemplatePart(Name = "PART_Root", Type = typeof(FrameworkElement)),
	ContentProperty("Views"),
	DevExpress.Utils.ToolboxTabName("DX.17.2: Scheduling"),
	DevExpress.Xpf.Core.DXToolboxBrowsable,
	System.ComponentModel.LicenseProvider(typeof(DX_WPF_LicenseProvider))
	]
	public partial class SchedulerControl : SchedulerControlBase, ITimeZoneHost, Visual.IAppointmentFlyoutProvider {
		/// <summary>
		/// Keeps the current index when days is null or empty, when a TimelineView shows fewer than
		/// 15 consecutive days, or when one day is picked in a WeekView or WorkWeekView. Otherwise
		/// it tries WeekView for exactly one full week, then MonthView for any whole number of
		/// weeks, then DayView, and falls back to the current index if Views has none of them.
		/// Example: FirstDayOfWeek is Monday and 14 days run Monday to Sunday twice; the count is
		/// not 7, so MonthView's index is returned.
		/// </summary>
		int CalculateActiveViewIndexByDays(IList<DateTime> days) {
			if(days == null)
				return ActiveViewIndex;
			int daysCount = days.Count;
			if(daysCount == 0)
				return ActiveViewIndex;
			// Types are compared exactly, so a class derived from TimelineView, WeekView or
			// WorkWeekView does not keep the current view here.
			if((ActiveView.GetType() == typeof(TimelineView)) && (daysCount < 15) && IsContinuousDays(days))
				return ActiveViewIndex;
			if(daysCount == 1) {
				if((ActiveView.GetType() == typeof(WeekView)) || (ActiveView.GetType() == typeof(WorkWeekView)))
					return ActiveViewIndex;
			}
			int index = -1;
			if((daysCount == 7) && IsWholeWeekDays(FirstDayOfWeek, days)) {
				if(days.First().DayOfWeek == FirstDayOfWeek)
					index = Views.FindIndex((ViewBase v) => v.GetType() == typeof(WeekView));
			}
			// index is still -1 when the days are not one aligned week or Views has no WeekView,
			// and the search moves on to MonthView.
			if(index != -1)
				return index;
			// A single aligned week that found no WeekView passes this check again and can land on
			// MonthView.
			if(IsWholeWeekDays(FirstDayOfWeek, days))
				index = Views.FindIndex((ViewBase v) => v.GetType() == typeof(MonthView));
			if(index != -1)
				return index;
			index = Views.FindIndex((ViewBase v) => v.GetType() == typeof(DayView));
			if(index != -1)
				return index;
			return ActiveViewIndex;
		}
		/// <summary>
		/// The count must be a non-zero multiple of 7. In each 7-day block the first element must
		/// fall on firstDayOfWeek and the seventh must be exactly 6 days later; the middle elements
		/// are not checked. Because whole TimeSpans are compared, times of day must match. Example:
		/// Sunday at midnight and the following Saturday at midnight differ by exactly 6 days and
		/// pass.
		/// </summary>
		bool IsWholeWeekDays(DayOfWeek firstDayOfWeek, IList<DateTime> days) {
			if(days.Count == 0)
				return false;
			if(days.Count % 7 != 0)
				return false;
			int weeksCount = days.Count / 7;
			TimeSpan weekSpan = TimeSpan.FromDays(6);
			for(int i = 0, index = 0; i < weeksCount; i++, index += 7) {
				DateTime first = days[index];
				if(first.DayOfWeek != firstDayOfWeek)
					return false;
				if((days[index + 6] - first) != weekSpan)
					return false;
			}
			return true;
		}
		/// <summary>
		/// Each element must equal the previous one plus exactly one day, including time of day;
		/// zero or one element counts as continuous. Example: d, d+1, d+3 fails at the third
		/// element.
		/// </summary>
		bool IsContinuousDays(IList<DateTime> days) {
			int daysCount = days.Count;
			if(daysCount <= 1)
				return true;
			DateTime day = days[0];
			for(int i = 1; i < daysCount; i++) {
				DateTime currentDay = days[i];
				if(currentDay != day.AddDays(1))
					return false;
				day = currentDay;
			}
			return true;
		}
		/// <summary>
		/// With no visible resource the empty filter is used. Otherwise the Where query is
		/// deferred, so the filter's Resources reflects visibility at the moment it is enumerated,
		/// not at the moment it was created.
		/// </summary>
		DevExpress.Xpf.Scheduling.Internal.IAppointmentFilter GetAppointmentFilter() {
			if(InternalResourceItems.Count(r => r.Visible) == 0)
				return new Internal.EmptyAppointmentFilter();
			return new Internal.AppointmentResourcesMatchFilter() {
				Resources = InternalResourceItems.Where(r => r.Visible),
				ResourceSharing = ResourceSharing
			};
		}
		/// <summary>
		/// VisibleResources wraps bindingSource read-only, and bindingSource is filled one way from
		/// InnerVisibleResources by CollectionBindingHelper. Outside code therefore sees the
		/// resources but cannot change the list.
		/// </summary>
		void InitVisibleResource() {
			InnerVisibleResources = new ResourceItemCollection();
			ObservableCollection<ResourceItem> bindingSource = new ObservableCollection<ResourceItem>();
			CollectionBindingHelper.BindOneWay(bindingSource, (ResourceItem x) => x, InnerVisibleResources, false, true);
			VisibleResources = new ReadOnlyObservableCollection<ResourceItem>(bindingSource);
		}
		/// <summary>
		/// Only labels still flagged IsDefaultColor take the color at their own position in the new
		/// palette, and labels past its end get White. Example: with 3 colors, a default label at
		/// index 4 becomes White. The flag is written again after Color so the label stays default
		/// for the next palette change. The active view's appointments are invalidated so they
		/// redraw.
		/// </summary>
		void OnLabelColorsChanged(LabelColorCollection oldValue, LabelColorCollection newValue) {
			foreach (AppointmentLabelItem defaultItem in LabelItems.Where(li => li.IsDefaultColor)) {
				int index = LabelItems.IndexOf(defaultItem);
				defaultItem.Color = newValue.Count > index ? newValue[index] : Colors.White;
				defaultItem.IsDefaultColor = true;
			}
			if(ActiveView != null && ActiveView.VisualData != null)
				ActiveView.VisualData.InvalidateAppointments();
		}
		/// <summary>
		/// The grouping before the update is remembered so the view is re-applied only when
		/// ActualGroupType really changes, for example to None when the last visible resource is
		/// hidden.
		/// </summary>
		void OnInnerVisibleResourcesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			SchedulerGroupType actualGroupType = ActualGroupType;
			UpdateActualGroupType(GroupType);
			if(ActualGroupType != actualGroupType)
				QueueOrRunApplyChanges(SchedulerChangeType.ActiveViewChanged);
		}
		/// <summary>
		/// The requested grouping takes effect only while at least one resource is visible; in
		/// every other case ActualGroupType is None.
		/// </summary>
		void UpdateActualGroupType(SchedulerGroupType groupType) {
			if(groupType != SchedulerGroupType.None) {
				if(InternalResourceItems.Count(r => r.Visible) > 0) {
					ActualGroupType = groupType;
					return;
				}
			}
			ActualGroupType = SchedulerGroupType.None;
		}
		/// <summary>
		/// Closes the edit window of each removed appointment. A Reset closes every open
		/// appointment window. Other collection actions leave the windows open.
		/// </summary>
		void OnAppointmentItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			Dictionary<AppointmentItem, Window> windows = WindowsBehavior.OpenAppointmentWindows;
			Window window;
			switch(e.Action) {
				case NotifyCollectionChangedAction.Remove:
					// TryGetValue is used because most removed items have no open window.
					foreach(AppointmentItem item in e.OldItems) {
						if(windows.TryGetValue(item, out window))
							ForceCloseAppointmentWindow(window);
					}
					break;
				case NotifyCollectionChangedAction.Reset:
					// The keys are copied into a list first, so any change to the dictionary while
					// a window closes cannot break the loop.
					IList<AppointmentItem> items = WindowsBehavior.OpenAppointmentWindows.Keys.ToList();
					foreach(AppointmentItem item in items)
						ForceCloseAppointmentWindow(windows[item]);
					break;
			}
		}
		/// <summary>
		/// The window's DataContext must be an AppointmentWindowViewModel or the cast throws.
		/// ForceCloseWindow is set before Close is called.
		/// </summary>
		void ForceCloseAppointmentWindow(Window window) {
			((AppointmentWindowViewModel)window.DataContext).ForceCloseWindow = true;
			window.Close();
		}
		/// <summary>
		/// Depth-first search that returns the first selected CellControl. A CellControl that is
		/// not selected is skipped together with its descendants, because the method recurses only
		/// into children that are not CellControls. A null root returns null.
		/// </summary>
		DevExpress.Xpf.Scheduling.Visual.CellControl GetSelectedCellControl(DependencyObject depObj) {
			if(depObj == null) return null;
			for(int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++) {
				DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
				DevExpress.Xpf.Scheduling.Visual.CellControl ctrl = child as DevExpress.Xpf.Scheduling.Visual.CellControl ?? GetSelectedCellControl(child);
				if(ctrl != null && ctrl.IsSelected) return ctrl;
			}
			return null;
		}
		#region Property callbacks
		/// <summary>
		/// Each static callback receives the owning control and forwards the old and new values to
		/// the matching instance method, so the change logic lives in instance code.
		/// </summary>
		static void OnLabelColorsPropertyChanged(SchedulerControl control, LabelColorCollection oldValue, LabelColorCollection newValue) {
			control.OnLabelColorsChanged(oldValue, newValue);
		}
		static void OnResourceBrushSchemasPropertyChanged(SchedulerControl control, ResourceBrushSchemaCollection oldValue, ResourceBrushSchemaCollection newValue) {
			control.OnResourceBrushSchemasChanged(oldValue, newValue);
		}
		static void OnIsDataManipulationAllowedPropertyChanged(SchedulerControl control, bool oldValue, bool newValue) {
			control.OnIsDataManipulationAllowedChanged(oldValue, newValue);
		}
		/// <summary>
		/// Selection properties are forwarded to CellSelectionController instead of the control
		/// itself.
		/// </summary>
		static void OnSelectedResourceSourcePropertyChanged(SchedulerControl control, object oldValue, object newValue) {
			control.CellSelectionController.OnSelectedResourceSourceChanged(oldValue, newValue);
		}
		static void OnSelectedResourcePropertyChanged(SchedulerControl control, ResourceItem oldValue, ResourceItem newValue) {
			control.CellSelectionController.OnSelectedResourceChanged(oldValue, newValue);
		}
		static void OnSelectedAppointmentsSourcePropertyChanged(SchedulerControl control, System.Collections.IList oldValue, System.Collections.IList newValue) {
			control.OnSelectedAppointmentsSourceChanged(oldValue, newValue);
		}
		static void OnSelectedIntervalPropertyChanged(SchedulerControl control, DateTimeRange oldValue, DateTimeRange newValue) {
			control.CellSelectionController.OnSelectedIntervalChanged(oldValue, newValue);
		}
		static void OnRemindersCheckIntervalPropertyChanged(SchedulerControl control, TimeSpan oldValue, TimeSpan newValue) {
			control.OnRemindersCheckIntervalChanged(oldValue, newValue);
		}
		static void OnLimitIntervalPropertyChanged(SchedulerControl control, DateTimeRange oldValue, DateTimeRange newValue) {
			control.OnLimitIntervalChanged(oldValue, newValue);
		}
		/// <summary>
		/// The value stored is whatever CoerceLimitInterval returns, not necessarily the value
		/// assigned.
		/// </summary>
		static DateTimeRange CoerceLimitIntervalProperty(SchedulerControl control, DateTimeRange value) {
			return control.CoerceLimitInterval(value);
		}
		static void OnTimeZonePropertyChanged(SchedulerControl control, TimeZoneInfo oldValue, TimeZoneInfo newValue) {
			control.OnTimeZoneChanged(oldValue, newValue);
		}
		static void OnFirstDayOfWeekPropertyChanged(SchedulerControl control, DayOfWeek oldValue, DayOfWeek newValue) {
			control.OnFirstDayOfWeekChanged(oldValue, newValue);
		}
		static void OnWorkTimePropertyChanged(SchedulerControl control, TimeSpanRange oldValue, TimeSpanRange newValue) {
			control.OnWorkTimeChanged(oldValue, newValue);
		}
		static void OnWorkDaysPropertyChanged(SchedulerControl control, WeekDays oldValue, WeekDays newValue) {
			control.OnWorkDaysChanged(oldValue, newValue);
		}
		static void OnGroupTypePropertyChanged(SchedulerControl control, SchedulerGroupType oldValue, SchedulerGroupType newValue) {
			control.OnGroupTypeChanged(oldValue, newValue);
		}
		static void OnStartPropertyChanged(SchedulerControl control, DateTime oldValue, DateTime newValue) {
			control.OnStartChanged(oldValue, newValue);
		}
		static void OnDataSourcePropertyChanged(SchedulerControl control, IDataSourceBase oldValue, IDataSourceBase newValue) {
			control.OnDataSourceChanged(oldValue, newValue);
		}
		static void OnAllowCellMultiSelectPropertyChanged(SchedulerControl control, bool oldValue, bool newValue) {
			control.OnAllowCellMultiSelectChanged(oldValue, newValue);
		}
		static void OnAllowAppointmentMultiSelectPropertyChanged(SchedulerControl control, bool oldValue, bool newValue) {
			control.OnAllowAppointmentMultiSelectChanged(oldValue, newValue);
		}
		/// <summary>
		/// Commands and the options objects go through SchedulerComponentHelper for both change and
		/// coercion.
		/// </summary>
		static void OnCommandsPropertyChanged(SchedulerControl control, SchedulerCommands oldValue, SchedulerCommands newValue) {
			SchedulerComponentHelper.OnPropertyChanged(control, oldValue, newValue);
		}
		static SchedulerCommands CoerceCommandsProperty(SchedulerControl control, SchedulerCommands value) {
			return SchedulerComponentHelper.CoerceProperty(control, value, false);
		}
		static void OnOptionsWindowsPropertyChanged(SchedulerControl control, OptionsWindows oldValue, OptionsWindows newValue) {
			SchedulerComponentHelper.OnPropertyChanged(control, oldValue, newValue);
		}
		static OptionsWindows CoerceOptionsWindowsProperty(SchedulerControl control, OptionsWindows value) {
			return SchedulerComponentHelper.CoerceProperty(control, value, false);
		}
		static void OnOptionsContextMenuPropertyChanged(SchedulerControl control, OptionsContextMenu oldValue, OptionsContextMenu newValue) {
			SchedulerComponentHelper.OnPropertyChanged(control, oldValue, newValue);
		}
		static OptionsContextMenu CoerceOptionsContextMenuProperty(SchedulerControl control, OptionsContextMenu value) {
			return SchedulerComponentHelper.CoerceProperty(control, value, false);
		}
		static void OnOptionsDefaultContextMenuPropertyChanged(SchedulerControl control, OptionsContextMenu oldValue, OptionsContextMenu newValue) {
			SchedulerComponentHelper.OnPropertyChanged(control, oldValue, newValue);
		}
		/// <summary>
		/// This is the only coercion here that passes true to CoerceProperty; Commands,
		/// OptionsWindows and OptionsContextMenu pass false.
		/// </summary>
		static OptionsContextMenu CoerceOptionsDefaultContextMenuProperty(SchedulerControl control, OptionsContextMenu value) {
			return SchedulerComponentHelper.CoerceProperty(control, value, true);
		}
		/// <summary>
		/// Each new template is loaded into a fresh OptionsContextMenu that replaces
		/// OptionsDefaultContextMenu; the old value is ignored.
		/// </summary>
		static void OnOptionsDefaultContextMenuTemplatePropertyChanged(SchedulerControl control, DataTemplate oldValue, DataTemplate newValue) {
			control.OptionsDefaultContextMenu = TemplateHelper.LoadFromTemplate<OptionsContextMenu>(newValue);
		}
		static void OnActiveViewIndexPropertyChanged(SchedulerControl control, int oldValue, int newValue) {
			control.OnActiveViewIndexChanged(oldValue, newValue);
		}
		static void OnActiveViewPropertyChanged(SchedulerControl control, ViewBase oldValue, ViewBase newValue) {
			control.OnActiveViewChanged(oldValue, newValue);
		}
		#endregion
	}
	#endregion
}
