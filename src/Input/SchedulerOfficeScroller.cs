/*
 * Drives timed automatic scrolling of a scheduler view while the mouse input handler is resizing
 * or dragging an appointment. Activate primes the calculator with the view and mouse position, and
 * Start asks it for scroll info at the current position. Continue then runs a dispatcher timer
 * while that info exists and scrolling is not suspended; otherwise it calls End. Each tick applies
 * one scroll step and re-feeds the active resize or drag state. End clears the info, stops the
 * timer and lifts suspension.
 */
using System;
using System.Windows;
using DevExpress.Utils;
using DevExpress.Xpf.Scheduling.Internal;
using System.Windows.Threading;
namespace DevExpress.Xpf.Scheduling.Input {
	internal class SchedulerOfficeScroller {
		readonly SchedulerMouseInputHandler mouseHandler;
		readonly DispatcherTimer timer;
		readonly OfficeScrollInfoCalculator calculator;
		OfficeScrollInfo info;
		bool suspended;
		public SchedulerOfficeScroller(SchedulerMouseInputHandler mouseHandler)
			: this(mouseHandler, new OfficeScrollInfoCalculator()) {
		}
		protected SchedulerOfficeScroller(SchedulerMouseInputHandler mouseHandler, OfficeScrollInfoCalculator calculator) {
			Guard.ArgumentNotNull(mouseHandler, "mouseHandler");
			Guard.ArgumentNotNull(calculator, "calculator");
			this.mouseHandler = mouseHandler;
			this.timer = new DispatcherTimer();
			this.calculator = calculator;
		}
		protected DispatcherTimer Timer { get { return timer; } }
		protected OfficeScrollInfo Info { get { return info; } }
		protected bool Suspended { get { return suspended; } }
		internal OfficeScrollInfoCalculator Calculator { get { return calculator; } }
		/// <summary>
		/// Only Start creates info, so this is false before Start and again after End or
		/// Deactivate, or when the calculator returns no info.
		/// </summary>
		internal bool IsActivate { get { return info != null; } }
		internal virtual void Activate(IViewBase view, Point mousePosition) {
			calculator.Initialize(view, mousePosition);
		}
		internal virtual void Deactivate() {
			info = null;
			calculator.Clear();
		}
		internal void Start() {
			Resume();
			CreateInfo();
		}
		internal void Continue() {
			// Call Start before this; with no info, or after a tick stopped the scroll, the
			// scroller ends instead of restarting the timer.
			if (!suspended && IsActivate) {
				StartTimer();
				return;
			}
			End();
		}
		internal void End() {
			info = null;
			StopTimer();
			Resume();
		}
		protected virtual void CreateInfo() {
			info = calculator.TryCreateInfo(mouseHandler.Scheduler, mouseHandler.CurrentMousePosition);
		}
		protected virtual void StartTimer() {
			// Subscribing only while the timer is stopped keeps a single Tick handler, however
			// often Continue is called.
			if (!timer.IsEnabled) {
				SubscribeTimerEvents();
				timer.Start();
			}
		}
		protected virtual void StopTimer() {
			if (timer.IsEnabled) {
				timer.Stop();
				UnsubscribeTimerEvents();
			}
		}
		void SubscribeTimerEvents() {
			timer.Tick += OnTimerTick;
		}
		void UnsubscribeTimerEvents() {
			timer.Tick -= OnTimerTick;
		}
		void OnTimerTick(object sender, EventArgs e) {
			if (info == null || suspended)
				return;
			info.Apply();
			// Once the scroll reports stopped, later ticks return early until Start or End clears
			// the flag.
			suspended = info.IsScrollStopped;
			ProcessResize();
			ProcessDrag();
		}
		void ProcessResize() {
			var state = mouseHandler.State as AppointmentResizeMouseInputState;
			if (state != null) {
				// The view has scrolled under a still mouse, so hit infos are recalculated before
				// replaying the last move.
				mouseHandler.CalculateCurrentHitInfos();
				state.OnMouseMove(mouseHandler.CurrentMouseEventArgs);
			}
		}
		void ProcessDrag() {
			DragEventArgs args = mouseHandler.CurrentDragEventArgs;
			if (args == null)
				return;
			AppointmentDragMouseInputStateBase state = mouseHandler.State as AppointmentDragMouseInputStateBase;
			if (state == null)
				return;
			state.ContinueDragForOfficeScroll();
		}
		protected virtual void Resume() {
			suspended = false;
		}
	}
}
