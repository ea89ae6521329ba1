/*
 * Builds a description from an identifier by splitting camel case, so "StartTime" becomes "Start
 * time"; a null identifier gives an empty description.
 */
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace DevExpress.Xpf.Scheduling {
	public class DevExpressXpfSchedulingLocalizedDescriptionAttribute : DescriptionAttribute {
		public DevExpressXpfSchedulingLocalizedDescriptionAttribute(string id)
			: base(Regex.Replace(id ?? string.Empty, "(?<=[a-z])[A-Z]", m => " " + m.Value.ToLowerInvariant())) {
		}
	}
}
