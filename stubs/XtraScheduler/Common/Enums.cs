// Stand-in for the scheduling core's basic enumerations.
namespace DevExpress.XtraScheduler {
	public enum SchedulerGroupType {
		None,
		Date,
		Resource
	}
	public enum DateTimeSavingMode {
		InEachTimeZone
	}
	public enum AppointmentType {
		Normal,
		Pattern,
		Occurrence,
		ChangedOccurrence,
		DeletedOccurrence,
		Exception
	}
	/// <summary>
	/// This stub lacks the library's OutOfOffice and WorkingElsewhere statuses, so Custom's number
	/// differs.
	/// </summary>
	public enum AppointmentStatusType {
		Free,
		Tentative,
		Busy,
		Custom
	}
	public enum RecurrenceType {
		Daily,
		Weekly,
		Monthly,
		Yearly,
		Minutely,
		Hourly
	}
	public enum TimeMarkerVisibility {
		Always,
		Never,
		TodayView
	}
	public enum TimeIndicatorVisibility {
		Always,
		Never,
		TodayView,
		CurrentDate
	}
	public enum DXColorSavingType {
		Auto,
		ColorInstance,
		ArgbColor,
		OleColor,
		ColorString
	}
}
