/*
 * Contract between a scheduler component and its owner: a component attaches to and detaches from
 * an owner, and the owner adds or removes logical children.
 */
using System.Windows;

namespace DevExpress.Xpf.Scheduling {
	public interface ISchedulerComponent {
		bool IsStandalone { get; }
		bool IsAttached { get; }
		ISchedulerComponentOwner Owner { get; }
		void Attach(ISchedulerComponentOwner owner);
		void Detach();
	}
	public interface ISchedulerComponentOwner {
		void AddLogicalChild(DependencyObject child);
		void RemoveLogicalChild(DependencyObject child);
	}
}
