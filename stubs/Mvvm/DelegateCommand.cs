// Stand-in for the outside MVVM library's delegate-based commands.
using System;
using System.Windows.Input;

namespace DevExpress.Mvvm {
	public class DelegateCommand : ICommand {
		readonly Action execute;
		readonly Func<bool> canExecute;
		readonly bool useCommandManager;
		public DelegateCommand(Action execute) : this(execute, null, true) { }
		public DelegateCommand(Action execute, bool useCommandManager) : this(execute, null, useCommandManager) { }
		public DelegateCommand(Action execute, Func<bool> canExecute, bool useCommandManager = true) {
			this.execute = execute;
			this.canExecute = canExecute;
			this.useCommandManager = useCommandManager;
		}
		public event EventHandler CanExecuteChanged {
			// When useCommandManager is false, this stub drops every handler, so CanExecuteChanged
			// never fires; the library keeps those handlers and raises them from
			// RaiseCanExecuteChanged.
			add { if(useCommandManager) CommandManager.RequerySuggested += value; }
			remove { if(useCommandManager) CommandManager.RequerySuggested -= value; }
		}
		public bool CanExecute(object parameter) { return canExecute == null || canExecute(); }
		public void Execute(object parameter) {
			if(CanExecute(parameter))
				execute();
		}
	}
	public class DelegateCommand<T> : ICommand {
		readonly Action<T> execute;
		public DelegateCommand(Action<T> execute) {
			this.execute = execute;
		}
		public event EventHandler CanExecuteChanged {
			add { CommandManager.RequerySuggested += value; }
			remove { CommandManager.RequerySuggested -= value; }
		}
		public bool CanExecute(object parameter) { return parameter == null || parameter is T; }
		public void Execute(object parameter) {
			if(CanExecute(parameter))
				execute(parameter == null ? default(T) : (T)parameter);
		}
	}
}
