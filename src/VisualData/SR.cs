/*
 * String constants nested by the name of a view model type, each equal to its own constant name.
 * Code can refer to those names through a constant instead of repeating the literal.
 */
namespace DevExpress.Xpf.Scheduling.VisualData {
	static class SR {
		public static class CellContainerViewModel {
			public const string AppointmentsViewport = "AppointmentsViewport";
			public const string CellSelection = "CellSelection";
		}
		public static class DayCellContainerViewModel {
			public const string GoBackCommand = "GoBackCommand";
			public const string GoDownCommand = "GoDownCommand";
			public const string GoNextCommand = "GoNextCommand";
			public const string GoUpCommand = "GoUpCommand";
			public const string ShowBackNavigationButton = "ShowBackNavigationButton";
			public const string ShowDownMoreButton = "ShowDownMoreButton";
			public const string ShowNextNavigationButton = "ShowNextNavigationButton";
			public const string ShowTimeIndicator = "ShowTimeIndicator";
			public const string ShowUpMoreButton = "ShowUpMoreButton";
		}
	}
}
