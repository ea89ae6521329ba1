/*
 * Checks that CollectionEventWrapper relays changes of a BindingList source as CollectionChanged
 * events carrying the action, the new items and the starting index, and stops relaying them once
 * another source is set.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using DevExpress.Xpf.Scheduling.Internal;
using Xunit;

namespace DevExpress.Xpf.Scheduling.Tests {
	public class CollectionEventWrapperTests {
		[Fact]
		public void BindingListChangesBecomeCollectionChanges() {
			var list = new BindingList<string> { "a" };
			var wrapper = new CollectionEventWrapper();
			NotifyCollectionChangedEventArgs last = null;
			wrapper.CollectionChanged += (s, e) => last = e;
			Assert.False(wrapper.SetSource(list));
			list.Add("b");
			Assert.Equal(NotifyCollectionChangedAction.Add, last.Action);
			Assert.Equal("b", last.NewItems[0]);
			Assert.Equal(1, last.NewStartingIndex);
			list.RemoveAt(0);
			Assert.Equal(NotifyCollectionChangedAction.Remove, last.Action);
			// The old list's later Add reaches no handler, so last still holds the earlier Remove.
			Assert.True(wrapper.SetSource(new string[0]));
			list.Add("c");
			Assert.Equal(NotifyCollectionChangedAction.Remove, last.Action);
		}
	}
}
