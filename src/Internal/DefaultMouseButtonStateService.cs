/*
 * Thin adapters that pass the handler's keyboard and mouse-button queries to WPF's static Keyboard
 * and Mouse classes, so other implementations of IKeyboardService and IMouseButtonStateService can
 * be substituted.
 */
using System.Windows;
using System.Windows.Input;

using DevExpress.Xpf.Scheduling.Visual;
using DevExpress.Xpf.Scheduling.VisualData;
using System.Diagnostics.CodeAnalysis;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Internal;
namespace DevExpress.Xpf.Scheduling.Internal {
	#region DefaultMouseButtonStateService
	public class DefaultMouseButtonStateService : IMouseButtonStateService {
		#region IMouseButtonStateService implementation
		/// <summary>
		/// Each property reads the device state at call time; nothing is cached here.
		/// </summary>
		public MouseButtonState LeftButton { get { return Mouse.LeftButton; } }
		public MouseButtonState RightButton { get { return Mouse.RightButton; } }
		public MouseButtonState MiddleButton { get { return Mouse.MiddleButton; } }
		#endregion
	}
	#endregion
	#region DefaultKeyboardService
	public class DefaultKeyboardService : IKeyboardService {
		#region IKeyboardService implementation
		public KeyStates GetKeyStates(Key key) {
			return Keyboard.GetKeyStates(key);
		}
		public bool IsKeyDown(Key key) {
			return Keyboard.IsKeyDown(key);
		}
		#endregion
	}
	#endregion
}
