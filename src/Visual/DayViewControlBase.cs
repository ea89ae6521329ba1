using System.Windows;

namespace DevExpress.Xpf.Scheduling.Visual {
	[TemplatePart(Name = ScrollViewerPartName, Type = typeof(SchedulerScrollViewer))]
	public class DayViewControlBase : ViewControlBase {
		const string ScrollViewerPartName = "PART_ScrollViewer";
		static DayViewControlBase() {
			DefaultStyleKeyProperty.OverrideMetadata(typeof(DayViewControlBase), new FrameworkPropertyMetadata(typeof(DayViewControlBase)));
		}
		public SchedulerScrollViewer ScrollViewer { get; private set; }
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();
			ScrollViewer = GetTemplateChild(ScrollViewerPartName) as SchedulerScrollViewer;
		}
	}
}
