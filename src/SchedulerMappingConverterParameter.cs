/*
 * Bundles a scheduler with an arbitrary converter parameter in an immutable object. The
 * constructor is private, so instances come only from Create, and both values are read back
 * through properties.
 */
namespace DevExpress.Xpf.Scheduling {
    public class SchedulerMappingConverterParameter {
        readonly SchedulerControl scheduler;
        readonly object parameter;
        public static SchedulerMappingConverterParameter Create(SchedulerControl scheduler, object parameter) {
            return new SchedulerMappingConverterParameter(scheduler, parameter);
        }
        private SchedulerMappingConverterParameter(SchedulerControl scheduler, object parameter) {
            this.scheduler = scheduler;
            this.parameter = parameter;
        }
        public SchedulerControl Scheduler { get { return scheduler; } }
        public object Parameter { get { return parameter; } }
    }
}
