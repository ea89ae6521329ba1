namespace DevExpress.Xpf.Scheduling.Internal {
	internal static class SchedulerComponentHelper {
		public static void OnPropertyChanged(ISchedulerComponentOwner owner, ISchedulerComponent oldValue, ISchedulerComponent newValue) {
			if(oldValue != null && oldValue.IsAttached && oldValue.Owner == owner)
				oldValue.Detach();
			if(newValue == null)
				return;
			if(newValue.IsAttached) {
				if(newValue.Owner == owner)
					return;
				newValue.Detach();
			}
			newValue.Attach(owner);
		}
		public static T CoerceProperty<T>(ISchedulerComponentOwner owner, T value, bool allowNull) where T : class, ISchedulerComponent, new() {
			if(value == null && !allowNull)
				return new T();
			return value;
		}
	}
}
