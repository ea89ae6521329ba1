using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Visual {
	public class InplaceEditorControl : TextBox {
		public InplaceEditorControl() {
			IsVisibleChanged += (s, e) => {
				Focus();
				CaretIndex = Text.Length;
			};
		}
		AppointmentInplaceEditorViewModel ViewModel { get { return DataContext as AppointmentInplaceEditorViewModel; } }
		protected override void OnKeyDown(KeyEventArgs e) {
			base.OnKeyDown(e);
			if(ViewModel == null || (e.Key != Key.Enter && e.Key != Key.Escape))
				return;
			(e.Key == Key.Enter ? ViewModel.CommitCommand : ViewModel.CancelCommand).Execute(null);
			e.Handled = true;
		}
		protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e) {
			base.OnLostKeyboardFocus(e);
			if(ViewModel != null && ViewModel.IsActive)
				ViewModel.CommitCommand.Execute(null);
		}
	}
}
