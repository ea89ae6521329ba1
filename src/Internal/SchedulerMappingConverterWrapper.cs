/*
 * Adapts a WPF IValueConverter to the scheduler's mapping converter interface. Both directions
 * call the wrapped converter with the invariant culture and with the caller's parameter packed
 * together with the scheduler by SchedulerMappingConverterParameter.Create.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DevExpress.Utils;
using DevExpress.XtraScheduler;
namespace DevExpress.Xpf.Scheduling.Internal
{
	public class SchedulerMappingConverterWrapper : ISchedulerMappingConverter
	{
		private IValueConverter converter;

		private SchedulerControl scheduler;

		public SchedulerMappingConverterWrapper(IValueConverter converter, SchedulerControl scheduler)
		{
			// Only the converter is checked for null; the scheduler is stored as given.
			Guard.ArgumentNotNull(converter, "converter");
			this.converter = converter;
			this.scheduler = scheduler;
		}

		public object Convert(object obj, Type targetType, object parameter)
		{
			return converter.Convert(obj, targetType, CreateParameter(parameter), CultureInfo.InvariantCulture);
		}

		public object ConvertBack(object obj, Type targetType, object parameter)
		{
			return converter.ConvertBack(obj, targetType, CreateParameter(parameter), CultureInfo.InvariantCulture);
		}

		private SchedulerMappingConverterParameter CreateParameter(object parameter)
		{
			return SchedulerMappingConverterParameter.Create(scheduler, parameter);
		}
	}
}
