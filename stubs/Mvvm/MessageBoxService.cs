// Stand-in for the outside MVVM library's message box service and its button, icon and result kinds.
namespace DevExpress.Mvvm {
	public enum MessageButton {
		OK,
		YesNoCancel
	}
	public enum MessageIcon {
		Question,
		Warning
	}
	public enum MessageResult {
		OK,
		Cancel,
		Yes,
		No
	}
	public interface IMessageBoxService {
		MessageResult Show(string messageBoxText, string caption, MessageButton button, MessageIcon icon, MessageResult defaultResult);
	}
}
