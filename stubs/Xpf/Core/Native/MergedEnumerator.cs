// Stand-in for the outside UI library's enumerator that runs through several enumerators in turn.
using System.Collections;

namespace DevExpress.Xpf.Core.Native {
	public class MergedEnumerator : IEnumerator {
		readonly IEnumerator[] enumerators;
		int index;
		public MergedEnumerator(params IEnumerator[] enumerators) {
			this.enumerators = enumerators;
		}
		public object Current { get { return enumerators[index].Current; } }
		public bool MoveNext() {
			for(; index < enumerators.Length; index++) {
				if(enumerators[index] != null && enumerators[index].MoveNext())
					return true;
			}
			return false;
		}
		public void Reset() {
			foreach(IEnumerator enumerator in enumerators)
				if(enumerator != null)
					enumerator.Reset();
			index = 0;
		}
	}
}
