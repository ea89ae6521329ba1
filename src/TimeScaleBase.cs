/*
 * Abstract base for time scales. It registers the Caption, Description, ShowHeaders (default
 * true), DisplayFormat and DisplayFormats dependency properties. Subclasses supply GetTimeRange,
 * which maps a date to the range it falls in. Header texts format each display format with the
 * range start and its inclusive end, and fall back to the Caption. Work days and working hours
 * come from the scheduler of the owning view, or from SchedulerControl's default property metadata
 * when the scale is not attached. IsEnabled and ShowHeaders changes are re-raised as ITimeScale
 * events carrying the old and new values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Utils;

namespace DevExpress.Xpf.Scheduling {
    public abstract class TimeScaleBase : SchedulerFrameworkComponent, ITimeScale {
        public static readonly DependencyProperty CaptionProperty;
        public static readonly DependencyProperty DescriptionProperty;
        public static readonly DependencyProperty ShowHeadersProperty;
        public static readonly DependencyProperty DisplayFormatProperty;
        public static readonly DependencyProperty DisplayFormatsProperty;

        /// <summary>
        /// ShowHeaders is the only property with a change callback, which feeds the ITimeScale
        /// ShowHeadersChanged event.
        /// </summary>
        static TimeScaleBase() {
            DependencyPropertyRegistrator<TimeScaleBase>.New()
                .Register(x => x.Caption, out CaptionProperty, null)
                .Register(x => x.Description, out DescriptionProperty, null)
                .Register(x => x.ShowHeaders, out ShowHeadersProperty, true, (x, oldValue, newValue) => x.OnShowHeadersChanged(oldValue, newValue))
                .Register(x => x.DisplayFormat, out DisplayFormatProperty, null)
                .Register(x => x.DisplayFormats, out DisplayFormatsProperty, null);
        }

        /// <summary>
        /// Forwards the element's IsEnabledChanged to the typed ITimeScale event.
        /// </summary>
        public TimeScaleBase() {
            IsEnabledChanged += OnIsEnabledChanged;
        }
        
        public string Caption {
            get { return (string) GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }
        
        public string Description {
            get { return (string) GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }

        public bool ShowHeaders {
            get { return (bool) GetValue(ShowHeadersProperty); }
            set { SetValue(ShowHeadersProperty, value); }
        }

        public string DisplayFormat {
            get { return (string) GetValue(DisplayFormatProperty); }
            set { SetValue(DisplayFormatProperty, value); }
        }

        /// <summary>
        /// Re-declared only so the property shows in editors. Reading and writing go straight to
        /// the base IsEnabled.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always), System.ComponentModel.Browsable(true)]
        public new bool IsEnabled {
            get { return base.IsEnabled; }
            set { base.IsEnabled = value; }
        }

        public IEnumerable<string> DisplayFormats {
            get { return (IEnumerable<string>) GetValue(DisplayFormatsProperty); }
            set { SetValue(DisplayFormatsProperty, value); }
        }

        /// <summary>
        /// DisplayFormats wins. Otherwise a single DisplayFormat is wrapped in a one-item array,
        /// and null means no formats, which makes GetDisplayTexts use the Caption.
        /// </summary>
        protected virtual IEnumerable<string> ActualDisplayFormats { get { return DisplayFormats ?? (DisplayFormat != null? new[]{DisplayFormat}: null as IEnumerable<string>); } }   

        #region services

        /// <summary>
        /// Owner is cast to ViewBase, so when this scale is attached the owner must be a view, or
        /// the cast throws.
        /// </summary>
        protected SchedulerControl Scheduler { get { return Owner == null ? null : ((ViewBase) Owner).Scheduler; } }

        protected XtraScheduler.WeekDays GetWorkDays() {
            if (Scheduler == null) {
                return (XtraScheduler.WeekDays) SchedulerControl.WorkDaysProperty.DefaultMetadata.DefaultValue;
            }
            return Scheduler.WorkDays;
        }

        /// <summary>
        /// Uses the scheduler's active view, which need not be the view that owns this scale.
        /// </summary>
        protected TimeSpanRange GetWorkingHours() {
            if (Scheduler == null) {
                return (TimeSpanRange) SchedulerControl.WorkTimeProperty.DefaultMetadata.DefaultValue;
            }
            return Scheduler.ActiveView.GetActualWorkTimeCore();
        }

        #endregion       

        protected abstract DateTimeRange GetTimeRange(DateTime date, out bool visible);

        /// <summary>
        /// The end is moved back one tick so a format shows the last moment inside the range. For a
        /// range from one midnight to the next, {1} shows the first day, not the following one.
        /// With no formats, the only text is Caption.
        /// </summary>
        protected virtual IEnumerable<string> GetDisplayTexts(DateTimeRange timeRange) {
            return ActualDisplayFormats == null ? new[] {Caption} : ActualDisplayFormats.Select(x => string.Format(x, timeRange.Start, timeRange.End.AddTicks(-1)));
        }

        event ValueChangedEventHandler<bool> isEnabledChanged;
        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e) {
            if (isEnabledChanged != null)
                isEnabledChanged(this, new ValueChangedEventArgs<bool>((bool) e.OldValue, (bool) e.NewValue));
        }        

        /// <summary>
        /// The ITimeScale members forward to the protected virtual methods so subclasses can
        /// override them.
        /// </summary>
        DateTimeRange ITimeScale.GetTimeRange(DateTime date, out bool visible) { return GetTimeRange(date, out visible); }
        event ValueChangedEventHandler<bool> ITimeScale.IsEnabledChanged { add { isEnabledChanged += value; } remove { isEnabledChanged -= value; } }

        event ValueChangedEventHandler<bool> showHeadersChanged;
        private void OnShowHeadersChanged(bool oldValue, bool newValue) {
            if (showHeadersChanged != null)
                showHeadersChanged(this, new ValueChangedEventArgs<bool>(oldValue, newValue));
        }

        event ValueChangedEventHandler<bool> ITimeScale.ShowHeadersChanged {
            add { showHeadersChanged += value; }
            remove { showHeadersChanged -= value; }
        }

        IEnumerable<string> ITimeScale.GetDisplayTexts(DateTimeRange timeRange) {
            return GetDisplayTexts(timeRange);
        }
    }
}
