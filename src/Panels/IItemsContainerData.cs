/*
 * IItemData holds one data object with a settable source index, raises events when the data or
 * index change, and can be invalidated against a source or cleared. IItemsContainerData adds an
 * IList source with its own change event.
 */
using System.Collections;

namespace DevExpress.Xpf.Scheduling.Panels {
	public interface IItemData {
		int SourceIndex { get; set; }
		object Data { get; }
		event DevExpress.Xpf.Core.ValueChangedEventHandler<object> DataChanged;
		event DevExpress.Xpf.Core.ValueChangedEventHandler<int> SourceIndexChanged;
		void SourceChanged();
		void Invalidate(IEnumerable source);
		void Clear();
	}
	public interface IItemsContainerData : IItemData {
		IList ItemsSource { get; }
		event DevExpress.Xpf.Core.ValueChangedEventHandler<IList> ItemsSourceChanged;
	}
}
