// Stand-in for the outside MVVM library's ViewModelBase and the services that views register with it.
using System;
using System.ComponentModel.Design;

namespace DevExpress.Mvvm {
	public interface ICurrentWindowService {
		void Close();
	}
	/// <summary>
	/// This stub keeps services in a System.ComponentModel.Design.ServiceContainer behind
	/// IServiceContainer; the library's ViewModelBase exposes its own service container through
	/// ISupportServices instead.
	/// </summary>
	public abstract class ViewModelBase : BindableBase, IServiceContainer {
		readonly ServiceContainer services = new ServiceContainer();
		protected T GetService<T>() where T : class {
			return (T)services.GetService(typeof(T));
		}
		object IServiceProvider.GetService(Type serviceType) { return services.GetService(serviceType); }
		void IServiceContainer.AddService(Type serviceType, object serviceInstance) { services.AddService(serviceType, serviceInstance); }
		void IServiceContainer.AddService(Type serviceType, object serviceInstance, bool promote) { services.AddService(serviceType, serviceInstance, promote); }
		void IServiceContainer.AddService(Type serviceType, ServiceCreatorCallback callback) { services.AddService(serviceType, callback); }
		void IServiceContainer.AddService(Type serviceType, ServiceCreatorCallback callback, bool promote) { services.AddService(serviceType, callback, promote); }
		void IServiceContainer.RemoveService(Type serviceType) { services.RemoveService(serviceType); }
		void IServiceContainer.RemoveService(Type serviceType, bool promote) { services.RemoveService(serviceType, promote); }
	}
}
