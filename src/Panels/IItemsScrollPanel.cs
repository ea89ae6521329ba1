/*
 * Adds a settable IList items source to IScrollPanel, with item style, content template or
 * selector, and a call to invalidate measure.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Scheduling.Panels {
	public interface IItemsScrollPanel : IScrollPanel {
		IList ItemsSource { get; set; }
		Style ItemStyle { get; set; }
		DataTemplate ItemContentTemplate { get; set; }
		DataTemplateSelector ItemContentTemplateSelector { get; set; }
		void InvalidateMeasureInternal();
	}
}
