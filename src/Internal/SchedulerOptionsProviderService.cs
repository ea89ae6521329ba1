/*
 * Supplies a date navigator with calendar options taken from the scheduler that the style settings
 * point to: first day of week, work days, holidays, exact workdays, and whether appointment dates
 * are bold. Start builds the work-day list, subscribes to the scheduler's first-day, work-day and
 * active-view change events, and raises OptionsChanged once. Stop removes those subscriptions.
 * Each scheduler event raises OptionsChanged so consumers re-read the properties. When there is no
 * scheduler, defaults from DateTimeHelper and WeekDays.WorkDays are used.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DevExpress.Xpf.Editors.DateNavigator;
using System.Windows;
using DevExpress.Utils;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
using DevExpress.Xpf.Scheduling.Internal;

namespace DevExpress.Xpf.Scheduling.Internal {
    public class SchedulerOptionsProviderService : IOptionsProviderService {
        SchedulerDateNavigatorStyleSettings styleSettings;
        /// <summary>
        /// UpdateWorkDaysCollection replaces this collection rather than editing it, so a consumer
        /// that kept an earlier reference must re-read Workdays after OptionsChanged.
        /// </summary>
        ObservableCollection<DayOfWeek> workDays;
        EventHandler optionsChanged;

        public SchedulerOptionsProviderService(SchedulerDateNavigatorStyleSettings styleSettings) {
            Guard.ArgumentNotNull(styleSettings, "styleSettings");
            this.styleSettings = styleSettings;
            // Stays empty until Start runs, so Workdays read before Start returns no days.
            this.workDays = new ObservableCollection<DayOfWeek>();
        }
        SchedulerDateNavigatorStyleSettings StyleSettings { get { return styleSettings; } }
        SchedulerControl Scheduler { get { return StyleSettings.Scheduler; } }
        /// <summary>
        /// Computed on every read, so a change needs only a notification and no cached copy.
        /// </summary>
        DayOfWeek IOptionsProviderService.FirstDayOfWeek { get { return GetFirstDayOfWeek(); } }
        /// <summary>
        /// Write-only: the navigator's request is stored on the style settings as
        /// BoldAppointmentDates.
        /// </summary>
        bool IOptionsProviderService.HighlightSpecialDates {
            set { StyleSettings.BoldAppointmentDates = value; }
        }
        IList<DateTime> IOptionsProviderService.ExactWorkdays { get { return GetExactWorkdaysCollection(); } }
        IList<DateTime> IOptionsProviderService.Holidays { get { return GetHolidaysCollection(); } }
        /// <summary>
        /// Always false for this provider.
        /// </summary>
        bool IOptionsProviderService.ScrollSelection { get { return false;} }
        IList<DayOfWeek> IOptionsProviderService.Workdays { get { return workDays; } }
        /// <summary>
        /// The work days are rebuilt before OptionsChanged is raised, so the first handlers already
        /// see the scheduler's current days.
        /// </summary>
        void IOptionsProviderService.Start() {
            UpdateWorkDaysCollection();
            SubscribeSchedulerEvents();
            RaiseOnOptionChanged();
        }
        /// <summary>
        /// Reads Scheduler at call time, as SubscribeSchedulerEvents does, so it removes the
        /// handlers from whatever scheduler the style settings hold now.
        /// </summary>
        void IOptionsProviderService.Stop() {
            UnsubscribeSchedulerEvents();
        }
        event EventHandler IOptionsProviderService.OptionsChanged {
            add { this.optionsChanged += value; }
            remove { this.optionsChanged -= value; }
        }
        #region protected
        protected void RaiseOnOptionChanged() {
            if (this.optionsChanged != null)
                this.optionsChanged(this, EventArgs.Empty);
        }
        /// <summary>
        /// Holidays and exact workdays are read live from the style settings' DateNavigator on each
        /// access.
        /// </summary>
        protected virtual IList<DateTime> GetHolidaysCollection() {
            return StyleSettings.DateNavigator.Holidays;
        }
        protected virtual IList<DateTime> GetExactWorkdaysCollection() {
            return StyleSettings.DateNavigator.ExactWorkdays;
        }
        protected virtual DayOfWeek GetFirstDayOfWeek() {
            if (Scheduler == null)
                return DateTimeHelper.FirstDayOfWeek;
            return Scheduler.FirstDayOfWeek;
        }
        protected virtual void SubscribeSchedulerEvents() {
            if (Scheduler == null)
                return;
            Scheduler.FirstDayOfWeekChanged += OnFirstDayOfWeekChanged;
            Scheduler.WorkDaysChanged += OnWorkDaysChanged;
            Scheduler.ActiveViewChanged += OnActiveViewChanged;            
        }
        protected virtual void UnsubscribeSchedulerEvents() {
            if (Scheduler == null)
                return;
            Scheduler.FirstDayOfWeekChanged -= OnFirstDayOfWeekChanged;
            Scheduler.WorkDaysChanged -= OnWorkDaysChanged;
            Scheduler.ActiveViewChanged -= OnActiveViewChanged;
        }
        /// <summary>
        /// Converts the WeekDays flags into a DayOfWeek array through DateTimeHelper.ToDayOfWeeks
        /// and wraps it in a new collection, with WeekDays.WorkDays as the value when no scheduler
        /// is set.
        /// </summary>
        protected virtual void UpdateWorkDaysCollection() {
            if (Scheduler == null) {
                DayOfWeek[] result = DateTimeHelper.ToDayOfWeeks(WeekDays.WorkDays);
                this.workDays = new ObservableCollection<DayOfWeek>(result);
                return;
            }
            WeekDays value = Scheduler.WorkDays;
            DayOfWeek[] dayOfWeeks = DateTimeHelper.ToDayOfWeeks(value);
            this.workDays = new ObservableCollection<DayOfWeek>(dayOfWeeks);
        }
        /// <summary>
        /// Only notifies, because FirstDayOfWeek is computed on read.
        /// </summary>
        void OnFirstDayOfWeekChanged(object sender, EventArgs e) {
            RaiseOnOptionChanged();
        }
        void OnWorkDaysChanged(object sender, EventArgs e) {
            UpdateWorkDaysCollection();
            RaiseOnOptionChanged();
        }
        /// <summary>
        /// An active view change also rebuilds the work days before notifying, the same way a
        /// work-day change does.
        /// </summary>
        void OnActiveViewChanged(object sender, EventArgs e) {
            UpdateWorkDaysCollection();
            RaiseOnOptionChanged();
        }
        #endregion
    }
}
