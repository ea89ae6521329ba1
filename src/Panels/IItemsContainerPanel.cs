/*
 * Declares settings for a scrolling items panel. They cover orientation, minimum item size,
 * differing item sizes, and auto-size with a maximum viewport. They also cover scroll offset, a
 * read-only actual item size, and grouping by item count with optional separators of set size and
 * template. IItemsContainersPanel mirrors them under an ItemContainer prefix on top of
 * IItemsContainersPanelBase.
 */
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Scheduling.Panels {
	public interface IItemsContainerPanel : IItemsScrollPanel, IScrollPanel {
		Orientation Orientation { get; set; }
		double ItemMinSize { get; set; }
		bool AllowDifferentItemSize { get; set; }
		bool AutoSize { get; set; }
		double AutoSizeMaxViewport { get; set; }
		double ScrollOffset { get; set; }
		double ItemActualSize { get; }
		int ItemsCountInGroup { get; set; }
		bool ShowGroupSeparators { get; set; }
		double GroupSeparatorSize { get; set; }
		DataTemplate GroupSeparatorTemplate { get; set; }
	}
	public interface IItemsContainersPanel : IItemsContainersPanelBase, IItemsScrollPanel, IScrollPanel {
		Orientation ItemContainerOrientation { get; set; }
		double ItemContainerItemMinSize { get; set; }
		bool ItemContainerAllowDifferentItemSize { get; set; }
		bool ItemContainerAutoSize { get; set; }
		double ItemContainerAutoSizeMaxViewport { get; set; }
		double ItemContainerScrollOffset { get; set; }
		double ItemContainerItemActualSize { get; }
		int ItemContainerItemsCountInGroup { get; set; }
		bool ItemContainerShowGroupSeparators { get; set; }
		double ItemContainerGroupSeparatorSize { get; set; }
		DataTemplate ItemContainerGroupSeparatorTemplate { get; set; }
	}
}
