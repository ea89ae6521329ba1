/*
 * Base for controls that show or edit a recurrence rule. Every change to the RecurrenceInfo
 * dependency property passes both the old and the new value to a virtual hook that does nothing
 * here, so a derived control reacts by overriding it.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Editors {
	public abstract class RecurrenceInfoControlBase : Control {
		/// <summary>
		/// The default is null. WPF runs the callback only when the value actually changes.
		/// </summary>
		public static readonly DependencyProperty RecurrenceInfoProperty = DependencyProperty.Register("RecurrenceInfo", typeof(IRecurrenceInfo), typeof(RecurrenceInfoControlBase),
			new PropertyMetadata(null, (d, e) => ((RecurrenceInfoControlBase)d).OnRecurrenceInfoChanged((IRecurrenceInfo)e.OldValue, (IRecurrenceInfo)e.NewValue)));
		public IRecurrenceInfo RecurrenceInfo { get { return (IRecurrenceInfo)GetValue(RecurrenceInfoProperty); } set { SetValue(RecurrenceInfoProperty, value); } }
		protected virtual void OnRecurrenceInfoChanged(IRecurrenceInfo oldValue, IRecurrenceInfo newValue) {
		}
	}
}
