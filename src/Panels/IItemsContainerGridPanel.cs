/*
 * Declares settings for a scrolling items panel. They cover orientation, minimum item size,
 * auto-sizing, scroll offset, row and column counts, deferred rendering with an int range, and an
 * opacity animation. IItemsContainerGridsPanel repeats each setting under an ItemContainer prefix
 * and adds the container settings of IItemsContainersPanelBase.
 */
using DevExpress.Xpf.Core.Native;
 using System.Windows;
 using System.Windows.Controls;
 using System.Windows.Media.Animation;

namespace DevExpress.Xpf.Scheduling.Panels {
	public interface IItemsContainerGridPanel : IItemsScrollPanel, IScrollPanel {
		bool AllowScroll { get; set; }
		Orientation Orientation { get; set; }
		double ItemMinSize { get; set; }
		bool AutoSize { get; set; }
		double ScrollOffset { get; set; }
		/// <summary>
		/// RowsCount and ColumnsCount are doubles, so fractional counts can be held.
		/// </summary>
		double RowsCount { get; set; }
		double ColumnsCount { get; set; }
		bool DeferredRendering { get; set; }
		int DeferredRenderingRange { get; set; }
		bool IsOpacityAnimationEnabled { get; set; }
		DoubleAnimation OpacityAnimation { get; set; }
	}
	public interface IItemsContainerGridsPanel : IItemsContainersPanelBase, IItemsScrollPanel, IScrollPanel {
		bool ItemContainerAllowScroll { get; set; }
		Orientation ItemContainerOrientation { get; set; }
		double ItemContainerItemMinSize { get; set; }
		bool ItemContainerAutoSize { get; set; }
		double ItemContainerScrollOffset { get; set; }
		double ItemContainerRowsCount { get; set; }
		double ItemContainerColumnsCount { get; set; }
		bool ItemContainerDeferredRendering { get; set; }
		int ItemContainerDeferredRenderingRange { get; set; }
		bool ItemContainerIsOpacityAnimationEnabled { get; set; }
		DoubleAnimation ItemContainerOpacityAnimation { get; set; }
	}
}
