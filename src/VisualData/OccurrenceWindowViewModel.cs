/*
 * Backs a dialog that shows a fixed message and a bindable Series flag. OkCommand only calls
 * CloseWindow, which must be assigned before the command runs.
 */
using System;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling.VisualData {
	public class OccurrenceWindowViewModel : BindableBase {
		internal OccurrenceWindowViewModel(string message) {
			Message = message;
			OkCommand = new DelegateCommand(() => CloseWindow());
		}
		public string Message { get; private set; }
		public bool Series { get { return GetProperty(() => Series); } set { SetProperty(() => Series, value); } }
		public DelegateCommand OkCommand { get; private set; }
		internal Action CloseWindow { get; set; }
	}
}
