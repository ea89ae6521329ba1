/*
 * Builds the text cells of a day view's time ruler: one cell per time-scale step across the view's
 * visible time, each shifted from the view's time zone into the ruler's. The caption and cells are
 * rebuilt at construction and again whenever the ruler raises PropertyChanged; changes to the view
 * alone trigger no rebuild here. Each cell decides at construction whether to show an hour, a
 * designator or minutes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Internal;

namespace DevExpress.Xpf.Scheduling.VisualData {
	public class TimeRulerViewModel : BindableBase {
		readonly IDayView view;
		string caption;
		IList<TimeRulerCellViewModel> cells;
		public TimeRulerViewModel(TimeRuler ruler, IDayView view) {
			Ruler = ruler;
			this.view = view;
			// Weak, so the long-lived ruler does not keep the view models of old layouts alive.
			WeakEventManager<TimeRuler, PropertyChangedEventArgs>.AddHandler(ruler, "PropertyChanged", OnRulerPropertyChanged);
			Update();
		}
		public TimeRuler Ruler { get; private set; }
		public string Caption { get { return caption; } private set { SetProperty(ref caption, value, "Caption"); } }
		public IList<TimeRulerCellViewModel> Cells { get { return cells; } private set { SetProperty(ref cells, value, "Cells"); } }
		void OnRulerPropertyChanged(object sender, PropertyChangedEventArgs e) {
			Update();
		}
		void Update() {
			Caption = Ruler.Caption;
			Cells = CreateCells();
		}
		IList<TimeRulerCellViewModel> CreateCells() {
			List<TimeRulerCellViewModel> result = new List<TimeRulerCellViewModel>();
			TimeSpan scale = view.TimeScale;
			// A zero or negative scale would never advance the loop, so it yields no cells.
			if(scale <= TimeSpan.Zero)
				return result;
			TimeZoneInfo source = view.TimeZone ?? TimeZoneInfo.Local;
			TimeZoneInfo target = Ruler.TimeZone ?? source;
			// A short time pattern that contains a lowercase h is taken as a 12-hour clock.
			bool twelveHour = CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern.Contains("h");
			// Unspecified kind, so the time zone offsets below treat it as a plain wall-clock
			// time.
			DateTime today = DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Unspecified);
			TimeSpanRange visibleTime = view.ActualVisibleTime;
			for(TimeSpan time = visibleTime.Start; time < visibleTime.End; time += scale) {
				DateTime schedulerTime = today + time;
				// Converts through UTC. With the view at UTC+2 and the ruler at UTC-5, 09:00
				// becomes 07:00 UTC and then 02:00 on the ruler.
				DateTime utc = DateTime.SpecifyKind(schedulerTime - source.GetUtcOffset(schedulerTime), DateTimeKind.Utc);
				DateTime rulerTime = DateTime.SpecifyKind(utc + target.GetUtcOffset(utc), DateTimeKind.Unspecified);
				result.Add(new TimeRulerCellViewModel(rulerTime, scale, result.Count == 0, twelveHour, Ruler.ShowMinutes, Ruler.AlwaysShowTimeDesignator));
			}
			return result;
		}
	}
	public class TimeRulerCellViewModel {
		public TimeRulerCellViewModel(DateTime time, TimeSpan timeScale, bool isFirst, bool twelveHour, bool showMinutes, bool alwaysShowTimeDesignator) {
			Time = time;
			TimeScale = timeScale;
			CultureInfo culture = CultureInfo.CurrentCulture;
			// Whole hours and the first cell show the hour. In 12-hour mode, the minute slot shows
			// the designator on the first cell, at midnight and at noon, or always when asked. A
			// ruler from 11:00 to 13:00 shows 11 AM, 12 PM and 1 00.
			if((time.Minute == 0 && time.Second == 0) || isFirst) {
				HourText = time.ToString(twelveHour ? "%h" : "HH", culture);
				bool showDesignator = twelveHour && (alwaysShowTimeDesignator || isFirst || time.Hour == 0 || time.Hour == 12);
				MinuteText = time.ToString(showDesignator ? "tt" : "mm", culture);
			} else {
				// Other cells show no hour, and show minutes only when ShowMinutes is set.
				HourText = string.Empty;
				MinuteText = showMinutes ? time.ToString("mm", culture) : string.Empty;
			}
		}
		public DateTime Time { get; private set; }
		public TimeSpan TimeScale { get; private set; }
		public string HourText { get; private set; }
		public string MinuteText { get; private set; }
	}
}
