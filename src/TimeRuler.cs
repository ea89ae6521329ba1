/*
 * Describes a time ruler for the scheduler as a framework component with four dependency
 * properties: Caption, TimeZone, AlwaysShowTimeDesignator and ShowMinutes. Each is registered in
 * the static constructor with a change callback that raises PropertyChanged under the property's
 * own name. Listeners to that event therefore learn of changes made by bindings, styles or direct
 * sets alike. TimeRulerCollection holds these rulers.
 */
using System;
using DevExpress.Xpf.Scheduling.Common;

namespace DevExpress.Xpf.Scheduling {
    using System;
    using System.ComponentModel;
    using System.Windows;
    using DevExpress.Mvvm;
    using DevExpress.Mvvm.UI.Native;

    public class TimeRuler : SchedulerFrameworkComponent {
        public static readonly DependencyProperty
            AlwaysShowTimeDesignatorProperty;
        public static readonly DependencyProperty CaptionProperty;
        public static readonly DependencyProperty ShowMinutesProperty;
        public static readonly DependencyProperty TimeZoneProperty;

        /// <summary>
        /// Defaults are an empty Caption, a null TimeZone and false for both flags. Registration
        /// fills the readonly fields through out parameters, which is why they are assigned here
        /// and not where they are declared.
        /// </summary>
        static TimeRuler() {
            DependencyPropertyRegistrator<TimeRuler>.New()
            .Register(x => x.Caption, out CaptionProperty, string.Empty, (x, oldValue, newValue) => x.OnCaptionChanged())
            .Register(x => x.TimeZone, out TimeZoneProperty, (TimeZoneInfo)null,
                (x, oldValue, newValue) => x.OnTimeZoneChanged())
            .Register(x => x.AlwaysShowTimeDesignator, out AlwaysShowTimeDesignatorProperty, false,
                (x, oldValue, newValue) => x.OnAlwaysShowTimeDesignatorChanged())
            .Register(x => x.ShowMinutes, out ShowMinutesProperty, false, (x, oldValue, newValue) => x.OnShowMinutesChanged());
        }

        #region Dependency Properties

        public string Caption {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        /// <summary>
        /// Conversion of TimeZone values, such as from XAML text, goes through
        /// TimeZoneInfoTypeConverter.
        /// </summary>
        [TypeConverter(typeof(TimeZoneInfoTypeConverter))]
        public TimeZoneInfo TimeZone {
            get { return (TimeZoneInfo)(GetValue(TimeZoneProperty)); }
            set { SetValue(TimeZoneProperty, value); }
        }

        public bool AlwaysShowTimeDesignator {
            get { return (bool)GetValue(AlwaysShowTimeDesignatorProperty); }
            set { SetValue(AlwaysShowTimeDesignatorProperty, value); }
        }

        public bool ShowMinutes {
            get { return (bool)GetValue(ShowMinutesProperty); }
            set { SetValue(ShowMinutesProperty, value); }
        }

        #endregion

        #region PropertyChanged

        PropertyChangedEventHandler propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged {
            add { propertyChanged = (PropertyChangedEventHandler)Delegate.Combine(propertyChanged, value); }
            remove { propertyChanged = (PropertyChangedEventHandler)Delegate.Remove(propertyChanged, value); }
        }

        void OnCaptionChanged() { RaisePropertyChanged(() => Caption); }

        void OnTimeZoneChanged() { RaisePropertyChanged(() => TimeZone); }

        void OnAlwaysShowTimeDesignatorChanged() { RaisePropertyChanged(() => AlwaysShowTimeDesignator); }

        void OnShowMinutesChanged() { RaisePropertyChanged(() => ShowMinutes); }

        /// <summary>
        /// The name comes from the lambda, so () =&gt; ShowMinutes raises ShowMinutes, and nothing
        /// is built when there are no subscribers.
        /// </summary>
        void RaisePropertyChanged<T>(System.Linq.Expressions.Expression<Func<T>> expression) {
            if(propertyChanged == null)
                return;
            propertyChanged(this, new PropertyChangedEventArgs(BindableBase.GetPropertyName(expression)));
        }

        #endregion
    }


    /// <summary>
    /// Adds no members and only fixes the element type of the component collection to TimeRuler.
    /// </summary>
    public class TimeRulerCollection : SchedulerFrameworkComponentCollection<TimeRuler> {
    }
}
