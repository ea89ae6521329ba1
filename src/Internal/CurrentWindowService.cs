/*
 * Service that closes the window it was built with; Close passes straight to that window.
 */
using System.Windows;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling.Internal {
	class CurrentWindowService : ICurrentWindowService {
		readonly Window window;
		public CurrentWindowService(Window window) {
			this.window = window;
		}
		public void Close() {
			window.Close();
		}
	}
}
