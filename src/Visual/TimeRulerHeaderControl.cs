/*
 * A ContentPresenter whose only behavior is overriding its default style key, so its look comes
 * from a matching theme style.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Scheduling;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class TimeRulerHeaderControl : ContentPresenter {
		static TimeRulerHeaderControl() {
			DependencyPropertyRegistrator<TimeRulerHeaderControl>.New()
				.OverrideDefaultStyleKey();
		}
		public TimeRulerHeaderControl() { }
	}
}
