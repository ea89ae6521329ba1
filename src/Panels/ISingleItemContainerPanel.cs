/*
 * Declares settings for a panel holding one item over a row of cells: orientation, cell count,
 * minimum cell size, cell auto-sizing, position in cells, scroll offset and child visibility.
 * ISingleItemContainersPanel mirrors most of them under an ItemContainer prefix.
 */
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Scheduling.Panels {
	public interface ISingleItemContainerPanel : IItemsScrollPanel, IScrollPanel {
		Orientation Orientation { get; set; }
		double CellsCount { get; set; }
		double CellMinSize { get; set; }
		bool CellsAutoSize { get; set; }
		/// <summary>
		/// PositionInCells, like CellsCount, is a double, so a position between cells can be held.
		/// </summary>
		double PositionInCells { get; set; }
		double ScrollOffset { get; set; }
		bool IsChildVisible { get; set; }
	}
	public interface ISingleItemContainersPanel : IItemsContainersPanelBase, IItemsScrollPanel, IScrollPanel {
		Orientation ItemContainerOrientation { get; set; }
		double ItemContainerCellsCount { get; set; }
		double ItemContainerCellMinSize { get; set; }
		bool ItemContainerCellsAutoSize { get; set; }
		double ItemContainerPositionInCells { get; set; }
		double ItemContainerScrollOffset { get; set; }
	}
}
