// Stand-in for the outside utility library's attribute naming the data technologies a component binds to.
using System;

namespace DevExpress.Utils.Design.DataAccess {
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class DataAccessMetadataAttribute : Attribute {
		public DataAccessMetadataAttribute(string technologies) {
		}
	}
}
