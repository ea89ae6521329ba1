/*
 * Edits a TimeRuler's caption and time zone through working copies. Save writes the copies back to
 * the ruler and Cancel discards them; both stop the clock timer. When the ruler has no zone, the
 * default zone passed in is used.
 */
using System;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Utils;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.Xpf.Scheduling.VisualData {
	public class TimeRulerWindowViewModel : BindableBase {
		readonly TimeRuler timeRuler;
		readonly System.Windows.Threading.DispatcherTimer timer;
		public TimeRulerWindowViewModel(TimeRuler timeRuler, TimeZoneInfo defaultTimeZone) {
			Guard.ArgumentNotNull(timeRuler, "timeRuler");

			this.timeRuler = timeRuler;
			Caption = timeRuler.Caption;
			TimeZone = timeRuler.TimeZone ?? defaultTimeZone;
			// CurrentTime is refreshed once a minute until Save or Cancel stops the timer.
			timer = new System.Windows.Threading.DispatcherTimer() { Interval = TimeSpan.FromMinutes(1) };
			timer.Tick += OnTimerTick;
			timer.Start();
			SaveCommand = new DelegateCommand(Save);
			CancelCommand = new DelegateCommand(Cancel);
		}

		public string Caption {
			get { return GetProperty(() => Caption); }
			set { SetProperty(() => Caption, value); }
		}
		public string CurrentTime {
			get { return GetProperty(() => CurrentTime); }
			private set { SetProperty(() => CurrentTime, value); }
		}
		public TimeZoneInfo TimeZone {
			get { return GetProperty(() => TimeZone); }
			// Every assignment, even one that leaves the zone unchanged, recomputes CurrentTime;
			// the constructor's assignment therefore fills it before the first tick.
			set {
				SetProperty(() => TimeZone, value);
				UpdateCurrentTime();
			}
		}

		public DelegateCommand SaveCommand {
			get { return GetProperty(() => SaveCommand); }
			set { SetProperty(() => SaveCommand, value); }
		}
		public DelegateCommand CancelCommand {
			get { return GetProperty(() => CancelCommand); }
			set { SetProperty(() => CancelCommand, value); }
		}

		protected virtual void Save() {
			timer.Stop();
			timeRuler.Caption = Caption;
			timeRuler.TimeZone = TimeZone;
		}
		protected virtual void Cancel() {
			timer.Stop();
		}
		void UpdateCurrentTime() {
			if (TimeZone == null)
				return;
			// The local clock is converted into the selected zone, so the shown time follows the
			// zone picked in the window rather than the machine's.
			DateTime now = TimeZoneEngineBase.ConvertTime(DateTime.Now, TimeZoneEngine.Local, TimeZone);
			CurrentTime = string.Format("{0} {1}", now.ToShortDateString(), DateTimeFormatHelper.DateToShortTimeString(now));
		}
		void OnTimerTick(object sender, EventArgs e) {
			UpdateCurrentTime();
		}
	}
}
