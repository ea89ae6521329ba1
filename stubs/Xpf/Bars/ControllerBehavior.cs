// Stand-in for the outside bars library's controller actions and the behavior that holds them.
using System.Collections.ObjectModel;
using System.Windows;

namespace DevExpress.Xpf.Bars {
	public interface IControllerAction {
	}
	public class ControllerBehavior {
		readonly ObservableCollection<IControllerAction> actions = new ObservableCollection<IControllerAction>();
		public ObservableCollection<IControllerAction> Actions { get { return actions; } }
		public void Attach(DependencyObject associatedObject) {
		}
	}
}
