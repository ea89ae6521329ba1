/*
 * A scroll panel exposes private and public ScrollInfo for both axes, raises
 * RequireInvalidateScrollViewer and can invalidate its viewer. An aggregator also exposes one
 * inner panel and a sequence of panels.
 */
using System;
using System.Collections.Generic;

namespace DevExpress.Xpf.Scheduling.Panels {
	public interface IScrollPanel {
		ScrollInfo PrivateHScrollInfo { get; }
		ScrollInfo PrivateVScrollInfo { get; }
		ScrollInfo HScrollInfo { get; }
		ScrollInfo VScrollInfo { get; }
		event EventHandler RequireInvalidateScrollViewer;
		void InvalidateScrollViewer();
	}
	public interface IScrollPanelAggregator : IScrollPanel {
		IScrollPanel ScrollPanel {get;}
		IEnumerable<IScrollPanel> ScrollPanels { get; }
	}
}
