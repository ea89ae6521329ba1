/*
 * Event arguments that pair a WPF Window with the Cancel flag inherited from CancelEventArgs,
 * which handlers can set. The five concrete classes add nothing to the shared base and differ only
 * in type, so handlers can tell the kinds apart.
 */
using System.ComponentModel;
using System.Windows;

namespace DevExpress.Xpf.Scheduling {
	/// <summary>
	/// Only the appointment and go-to-date kinds get their own handler delegates here; the other
	/// three argument kinds have no delegate in this file.
	/// </summary>
	public delegate void AppointmentWindowShowingEventHandler(object sender, AppointmentWindowShowingEventArgs e);
	public delegate void GotoDateWindowShowingEventHandler(object sender, GotoDateWindowShowingEventArgs e);
	/// <summary>
	/// Window is assigned only in this constructor and has a private setter, so it stays fixed for
	/// the life of the arguments object.
	/// </summary>
	public abstract class WindowShowingEventArgs : CancelEventArgs {
		protected WindowShowingEventArgs(Window window) {
			Window = window;
		}
		public Window Window { get; private set; }
	}
	public class AppointmentWindowShowingEventArgs : WindowShowingEventArgs {
		public AppointmentWindowShowingEventArgs(Window window) : base(window) { }
	}
	public class GotoDateWindowShowingEventArgs : WindowShowingEventArgs {
		public GotoDateWindowShowingEventArgs(Window window) : base(window) { }
	}
	public class RecurrenceWindowShowingEventArgs : WindowShowingEventArgs {
		public RecurrenceWindowShowingEventArgs(Window window) : base(window) { }
	}
	public class RemindersWindowShowingEventArgs : WindowShowingEventArgs {
		public RemindersWindowShowingEventArgs(Window window) : base(window) { }
	}
	public class TimeRulerWindowShowingEventArgs : WindowShowingEventArgs {
		public TimeRulerWindowShowingEventArgs(Window window) : base(window) { }
	}
}
