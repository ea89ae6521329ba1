/*
 * Answers keyboard queries per WPF Key, either as KeyStates or as a down flag.
 */
using System.Windows.Input;

namespace DevExpress.Xpf.Scheduling.Internal {
	public interface IKeyboardService {
		KeyStates GetKeyStates(Key key);
		bool IsKeyDown(Key key);
	}
}
