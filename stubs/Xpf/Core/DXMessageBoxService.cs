// Stand-in for the outside UI library's message box service, the one the scheduler creates by default.
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Core {
	public class DXMessageBoxService : IMessageBoxService {
	}
}
