/*
 * Checks that ActionStorage.Store keeps a delegate together with its arguments. ActionEquals
 * compares only the delegate, so entries with different arguments match while another lambda does
 * not, and RunAction calls the delegate with the stored "a" and 1, giving "a1".
 */
using System;
using DevExpress.Xpf.Scheduling.Internal;
using Xunit;

namespace DevExpress.Xpf.Scheduling.Tests {
	public class ActionStorageTests {
		[Fact]
		public void StoredActionsMatchByDelegateAndRunWithTheirArguments() {
			string ran = null;
			Action<string, int> action = (s, n) => ran = s + n;
			Action<string, int> other = (s, n) => ran = "other";
			var first = ActionStorage.Store(action, "a", 1);
			Assert.True(first.ActionEquals(ActionStorage.Store(action, "b", 2)));
			Assert.True(first.ActionEquals(action));
			Assert.False(first.ActionEquals(ActionStorage.Store(other, "a", 1)));
			first.RunAction();
			Assert.Equal("a1", ran);
		}
	}
}
