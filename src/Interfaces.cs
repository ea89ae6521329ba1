/*
 * Declares three scheduler contracts. The first is a selectable interval with its resource and
 * selection flag. The second pairs a settable Id with a read-only source object. The third is a
 * time scale that maps a date to a range with a visibility out flag, gives display texts for a
 * range, and raises events when its enabled or header state changes.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpf.Core;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling {
	#region ISelectableInterval
	public interface ISelectableInterval {
		DateTimeRange Interval { get; }
		ResourceItem Resource { get; }
		bool IsSelected { get; }
	}
	#endregion #ISelectableInterval
	#region ISourceObjectContainer
	public interface ISourceObjectContainer {
		object Id { get; set; }
		object SourceObject { get; }
	}
	#endregion #ISourceObjectContainer
	#region ITimeScale
	public interface ITimeScale {
		string Caption { get; }
		string Description { get; }
		bool IsEnabled { get; }
		bool ShowHeaders { get; }
		DateTimeRange GetTimeRange(DateTime date, out bool visible);
		IEnumerable<string> GetDisplayTexts(DateTimeRange timeRange);
		event ValueChangedEventHandler<bool> IsEnabledChanged;
		event ValueChangedEventHandler<bool> ShowHeadersChanged;
	}
	#endregion #ITimeScale
}
