/*
 * Opens the scheduler's windows and builds new appointments from the current selection. Every
 * window comes from CreateWindow, owned by the scheduler's window and styled by a theme key, and
 * each Raise...Showing call lets the scheduler refuse a window before it appears. Appointment
 * windows are modeless and kept one per appointment in OpenAppointmentWindows until closed, and
 * the reminders window is a single modeless instance. The occurrence, recurrence, go-to-date and
 * time ruler windows are modal.
 */
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Common;
using DevExpress.Xpf.Scheduling.Themes;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Internal {
	class WindowsBehavior {
		readonly SchedulerControl scheduler;
		/// <summary>
		/// Keyed by the appointment actually edited, which for an occurrence may be its series
		/// pattern; the Closed handler removes the entry.
		/// </summary>
		readonly Dictionary<AppointmentItem, Window> openAppointmentWindows = new Dictionary<AppointmentItem, Window>();
		/// <summary>
		/// Null whenever no reminders window is open; Closed resets it so the next request makes a
		/// new one.
		/// </summary>
		Window remindersWindow;
		public WindowsBehavior(SchedulerControl scheduler) {
			this.scheduler = scheduler;
		}
		internal Dictionary<AppointmentItem, Window> OpenAppointmentWindows { get { return openAppointmentWindows; } }
		internal AppointmentDragResizeViewModel CreateDragResizeViewModel(AppointmentItem appointment) {
			return new AppointmentDragResizeViewModel(appointment, scheduler);
		}
		internal AppointmentItem CreateNewAppointmentItem(bool allDay, bool isRecurrent) {
			AppointmentItem appointment = scheduler.CreateNewAppointmentItem();
			DateTimeRange interval = scheduler.SelectedInterval;
			// The new appointment covers the selected interval and is all-day when asked or when
			// that interval is all-day.
			appointment.Start = interval.Start;
			appointment.End = interval.End;
			appointment.AllDay = allDay || interval.IsAllDayInterval();
			// The empty resource placeholder leaves ResourceId unset.
			if(scheduler.SelectedResource != null && scheduler.SelectedResource != ResourceItemEmpty.Resource)
				appointment.ResourceId = scheduler.SelectedResource.Id;
			if(isRecurrent)
				appointment.Type = AppointmentType.Pattern;
			// The default reminder is added only when reminders are available and a default time
			// is set.
			if(scheduler.AreRemindersAvailable && scheduler.DefaultReminderTime != null)
				((IAppointmentReminders)appointment).Reminders.Add(new Reminder(appointment) { TimeBeforeStart = scheduler.DefaultReminderTime.Value });
			return appointment;
		}
		internal void ShowAppointmentWindow(AppointmentItem appointment, bool isNewAppointment) {
			// Opening an existing occurrence first asks whether to edit it or its whole series; a
			// cancelled dialog opens nothing.
			if(!isNewAppointment && appointment.IsOccurrence) {
				appointment = ShowOccurrenceWindow(appointment, false);
				if(appointment == null)
					return;
			}
			Window window;
			// A second request for the same appointment brings its open window forward instead of
			// opening another.
			if(openAppointmentWindows.TryGetValue(appointment, out window)) {
				window.Activate();
				return;
			}
			AppointmentWindowViewModel viewModel = new AppointmentWindowViewModel(appointment, scheduler);
			window = CreateWindow(new AppointmentWindowThemeKeyExtension() { ResourceKey = AppointmentWindowThemeKeys.Window }, viewModel);
			// A refused window is dropped before any handler or dictionary entry exists.
			if(!scheduler.RaiseAppointmentWindowShowing(window))
				return;
			// Once Closed has removed the entry, the window is not closed a second time.
			viewModel.CloseWindow = () => {
				if(openAppointmentWindows.ContainsValue(window))
					window.Close();
			};
			// The view model receives the cancel arguments of each close attempt.
			window.Closing += (s, e) => viewModel.OnWindowClosing(e);
			window.Closed += (s, e) => openAppointmentWindows.Remove(appointment);
			openAppointmentWindows.Add(appointment, window);
			window.Show();
		}
		internal AppointmentItem ShowOccurrenceWindow(AppointmentItem occurrence, bool delete) {
			// delete chooses between the delete and the edit wording and theme; the message
			// carries the occurrence's subject.
			SchedulerStringId messageId = delete ? SchedulerStringId.DeleteOccurrenceWindow_DeleteRecurrentAppointmentMessage : SchedulerStringId.EditOccurrenceWindow_EditRecurrentAppointmentMessage;
			OccurrenceWindowViewModel viewModel = new OccurrenceWindowViewModel(string.Format(SchedulerLocalizer.GetString(messageId), occurrence.Subject));
			ResourceKey key = delete
				? (ResourceKey)new DeleteOccurrenceWindowThemeKeyExtension() { ResourceKey = DeleteOccurrenceWindowThemeKeys.Window }
				: new EditOccurrenceWindowThemeKeyExtension() { ResourceKey = EditOccurrenceWindowThemeKeys.Window };
			Window window = CreateWindow(key, viewModel);
			window.Title = SchedulerLocalizer.GetString(delete ? SchedulerStringId.Caption_DeleteRecurrentApt : SchedulerStringId.Caption_OpenRecurrentApt);
			// Setting DialogResult closes the modal window and makes ShowDialog return true.
			viewModel.CloseWindow = () => window.DialogResult = true;
			if(window.ShowDialog() != true)
				return null;
			// Choosing the series returns the pattern instead of the occurrence.
			return viewModel.Series ? occurrence.RecurrencePattern : occurrence;
		}
		internal void ShowRecurrenceWindow(AppointmentWindowViewModel viewModel) {
			// The recurrence window gets the appointment window's own view model as its
			// DataContext.
			Window window = CreateWindow(new RecurrenceWindowThemeKeyExtension() { ResourceKey = RecurrenceWindowThemeKeys.Window }, viewModel);
			window.Title = SchedulerLocalizer.GetString(SchedulerStringId.RecurrenceWindow_Title);
			viewModel.CloseRecurrenceWindow = () => window.DialogResult = true;
			if(scheduler.RaiseRecurrenceWindowShowing(window))
				window.ShowDialog();
		}
		internal void ShowGotoDateWindow() {
			GotoDateWindowViewModel viewModel = new GotoDateWindowViewModel(scheduler);
			Window window = CreateWindow(new GotoDateWindowThemeKeyExtension() { ResourceKey = GotoDateWindowThemeKeys.Window }, viewModel);
			window.Title = SchedulerLocalizer.GetString(SchedulerStringId.Caption_GotoDate);
			viewModel.CloseWindow = () => window.DialogResult = true;
			if(scheduler.RaiseGotoDateWindowShowing(window))
				window.ShowDialog();
		}
		internal void ShowTimeRulerWindow(TimeRuler timeRuler) {
			TimeRulerWindowViewModel viewModel = new TimeRulerWindowViewModel(timeRuler, scheduler.TimeZone);
			Window window = CreateWindow(new TimeRulerWindowThemeKeyExtension() { ResourceKey = TimeRulerWindowThemeKeys.Window }, viewModel);
			// The view model's commands only save or drop the edits; the window closes after them.
			ICommand save = viewModel.SaveCommand, cancel = viewModel.CancelCommand;
			viewModel.SaveCommand = new DelegateCommand(() => { save.Execute(null); window.DialogResult = true; });
			viewModel.CancelCommand = new DelegateCommand(() => { cancel.Execute(null); window.DialogResult = false; });
			if(scheduler.RaiseTimeRulerWindowShowing(window))
				window.ShowDialog();
			// A window closed from its frame, or never shown, drops the edits too.
			if(window.DialogResult == null)
				cancel.Execute(null);
		}
		internal void ShowRemindersWindow() {
			// Only one reminders window exists at a time; a repeat request activates it.
			if(remindersWindow != null) {
				remindersWindow.Activate();
				return;
			}
			RemindersWindowViewModel viewModel = new RemindersWindowViewModel(scheduler);
			Window window = CreateWindow(new RemindersWindowThemeKeyExtension() { ResourceKey = RemindersWindowThemeKeys.Window }, viewModel);
			// The view model detaches from the scheduler only in its closing command, so a refused window runs it too.
			if(!scheduler.RaiseRemindersWindowShowing(window)) {
				viewModel.WindowClosingCommand.Execute(null);
				return;
			}
			window.Closing += (s, e) => viewModel.WindowClosingCommand.Execute(e);
			window.Closed += (s, e) => remindersWindow = null;
			// The view model's selection is a plain list, so the list box's selection is copied into it.
			window.Loaded += (s, e) => {
				// Template parts can be found only after the template is applied, hence Loaded;
				// without a list box named Editor_Reminders the selection is not copied.
				ListBox list = window.Template.FindName("Editor_Reminders", window) as ListBox;
				if(list != null)
					list.SelectionChanged += (sender, args) => viewModel.SelectedReminders = list.SelectedItems.Cast<object>().ToList();
			};
			remindersWindow = window;
			window.Show();
		}
		/// <summary>
		/// Builds a window centred on the scheduler's window, hidden from the taskbar, with the
		/// view model as DataContext.
		/// </summary>
		Window CreateWindow(ResourceKey styleKey, object viewModel) {
			Window window = new Window() {
				DataContext = viewModel,
				ShowInTaskbar = false,
				WindowStartupLocation = WindowStartupLocation.CenterOwner,
				Owner = Window.GetWindow(scheduler)
			};
			// The theme style supplies the window's template and content.
			window.SetResourceReference(FrameworkElement.StyleProperty, styleKey);
			// A view model that is a service container gets an ICurrentWindowService for this
			// window.
			IServiceContainer services = viewModel as IServiceContainer;
			if(services != null)
				services.AddService(typeof(ICurrentWindowService), new CurrentWindowService(window));
			return window;
		}
	}
}
