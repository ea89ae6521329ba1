/*
 * Settings for panels that host item containers: the style and content template or selector for
 * items inside containers, and whether containers may scroll vertically and horizontally.
 */
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Scheduling.Panels {
	public interface IItemsContainersPanelBase : IItemsScrollPanel, IScrollPanel
	{
		Style ItemContainerItemStyle { get; set; }
		DataTemplate ItemContainerItemContentTemplate { get; set; }
		DataTemplateSelector ItemContainerItemContentTemplateSelector { get; set; }
		bool ItemContainerAllowVScroll { get; set; }
		bool ItemContainerAllowHScroll { get; set; }
	}
}
