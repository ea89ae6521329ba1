// Stand-in for the outside utility library's toolbox attribute, batch-update contract and gesture arguments.
using System;

namespace DevExpress.Utils {
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ToolboxTabNameAttribute : Attribute {
		public ToolboxTabNameAttribute(string tabName) {
		}
	}
	public interface IBatchUpdateable {
		void BeginUpdate();
		void CancelUpdate();
	}
	public class ZoomGestureEventArgs : EventArgs {
		public double Scale { get; }
	}
	public enum DXCollectionUniquenessProviderType {
		MaximizePerformance
	}
}
