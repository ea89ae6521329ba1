// Stand-in for the outside UI library's message box service, the one the scheduler creates by default: the system message box.
using System.Windows;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Core {
	public class DXMessageBoxService : IMessageBoxService {
		public MessageResult Show(string messageBoxText, string caption, MessageButton button, MessageIcon icon, MessageResult defaultResult) {
			// Other button sets become Yes/No/Cancel and other icons a warning in this stub; the
			// library's service shows the buttons and icon that were asked for.
			MessageBoxResult result = MessageBox.Show(messageBoxText, caption,
				button == MessageButton.OK ? MessageBoxButton.OK : MessageBoxButton.YesNoCancel,
				icon == MessageIcon.Question ? MessageBoxImage.Question : MessageBoxImage.Warning,
				ToMessageBoxResult(defaultResult));
			switch(result) {
				case MessageBoxResult.Yes: return MessageResult.Yes;
				case MessageBoxResult.No: return MessageResult.No;
				case MessageBoxResult.Cancel: return MessageResult.Cancel;
			}
			return MessageResult.OK;
		}
		static MessageBoxResult ToMessageBoxResult(MessageResult result) {
			switch(result) {
				case MessageResult.Yes: return MessageBoxResult.Yes;
				case MessageResult.No: return MessageBoxResult.No;
				case MessageResult.Cancel: return MessageBoxResult.Cancel;
			}
			return MessageBoxResult.OK;
		}
	}
}
