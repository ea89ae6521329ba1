/*
 * Declares the scheduler's event handler delegates and its small enums: resize phases, refresh
 * kinds, snapping and more-button modes, keyboard selection moves, hit-test kinds and item kinds.
 * RefreshDataKind carries the Flags attribute. SchedulerHitTestType builds its masks from
 * single-bit members.
 */
using System;
using System.Windows;
using DevExpress.XtraScheduler;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Scheduling.Common;

namespace DevExpress.Xpf.Scheduling {
	public delegate void ItemPropertyChangedEventHandler(object sender, ItemPropertyChangedEventArgs e);
	public delegate void VisibleIntervalsChangedEventHandler(object sender, VisibleIntervalsChangedEventArgs e);
	#region ItemsCollectionChangedEventArgs
	public delegate void ItemsCollectionChangedEventHandler(object sender, ItemsCollectionChangedEventArgs e);
	#endregion
	public delegate void RecurrenceWindowShowingEventHandler(object sender, RecurrenceWindowShowingEventArgs e);
	public delegate void TimeRulerWindowShowingEventHandler(object sender, TimeRulerWindowShowingEventArgs e);
	public delegate void RemindersWindowShowingEventHandler(object sender, RemindersWindowShowingEventArgs e);
	public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);
	public enum ResizeState {
		Start,
		Continue,
		Commit
	}
	#region RefreshDataKind
	[FlagsAttribute]
	public enum RefreshDataKind {
		Labels = 1,
		Statuses = 2,
		Appointments = 4,
		Resources = 8,
		/// <summary>
		/// All is 1 + 2 + 4 + 8 = 15, so it holds every defined kind; HasFlag(All) is true only
		/// when all four bits are set.
		/// </summary>
		All = Labels | Statuses | Appointments | Resources
	}
	#endregion
	#region SnapToCellsMode
	public enum SnapToCellsMode {
		Auto,
		Always,
		Never
	}
	#endregion
	#region MoreButtonVisibility
	public enum MoreButtonVisibility {
		Auto,
		Always,
		Never
	}
	#endregion
	/// <summary>
	/// Internal, with implicit values from Left = 0 to End = 7.
	/// </summary>
	internal enum SelectionAction {
		Left,
		Right,
		Up,
		Down,
		PageUp,
		PageDown,
		Home,
		End
	}
	/// <summary>
	/// An element is marked with one power-of-two value; the combined members are masks for
	/// SchedulerHitInfoCollection.FindHitInfo. There is no Flags attribute.
	/// </summary>
	public enum SchedulerHitTestType {
		ResourceHeader = 1,
		DayHeader = 2,
		Cell = 4,
		AllDayArea = 8,
		Appointment = 16,
		Ruler = 32,
		NavigationButton = 64,
		MoreButton = 128,
		/// <summary>
		/// Resource equals ResourceHeader (1), and DateTimeArea below equals Ruler (32).
		/// </summary>
		Resource = ResourceHeader,
		/// <summary>
		/// Header is 1 | 2 = 3, and Interval is 4 | 8 = 12.
		/// </summary>
		Header = ResourceHeader | DayHeader,
		Interval = Cell | AllDayArea,
		DateTimeArea = Ruler,
		/// <summary>
		/// Layout is 12 | 3 | 32 | 1 = 47, and SelectableInterval is 12 | 3 = 15; Appointment,
		/// NavigationButton and MoreButton fall outside Layout.
		/// </summary>
		Layout = Interval | Header | DateTimeArea | Resource,
		SelectableInterval = Interval | Header,
		/// <summary>
		/// CellContent, EmptyCellContent and AppointmentExtendedArea all equal Interval (12), so
		/// they compare equal to it and to each other.
		/// </summary>
		CellContent = Interval,
		EmptyCellContent = Interval,
		AppointmentContent = Appointment,
		AppointmentExtendedArea = Interval
	}
	public enum ItemType {
		AppointmentItem,
		ResourceItem,
		LabelItem,
		StatusItem
	}
}
