/*
 * An abstract Control base that declares no members of its own.
 */
using System.Windows.Controls;

namespace DevExpress.Xpf.Scheduling.Visual {
	public abstract class ViewControlBase : Control {
	}
}
