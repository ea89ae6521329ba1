using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core.Native;

namespace DevExpress.Xpf.Scheduling {
	public abstract class SchedulerControlBase : Control, ISchedulerComponentOwner {
		/// <summary>
		/// Inherited, so every element below the control can find its scheduler.
		/// </summary>
		public static readonly DependencyProperty SchedulerProperty = DependencyProperty.RegisterAttached("Scheduler", typeof(SchedulerControlBase), typeof(SchedulerControlBase),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));
		public static void SetScheduler(DependencyObject obj, SchedulerControlBase value) {
			obj.SetValue(SchedulerProperty, value);
		}
		readonly List<DependencyObject> logicalChildren = new List<DependencyObject>();
		/// <summary>
		/// Logical children are the base ones followed by the ones added through this class.
		/// </summary>
		protected override IEnumerator LogicalChildren {
			get { return new MergedEnumerator(new[] { base.LogicalChildren, logicalChildren.GetEnumerator() }); }
		}
		/// <summary>
		/// The list and the logical tree change together, so the enumeration matches the tree.
		/// </summary>
		protected void AddLogicalChildCore(DependencyObject child) {
			logicalChildren.Add(child);
			AddLogicalChild(child);
		}
		protected void RemoveLogicalChildCore(DependencyObject child) {
			logicalChildren.Remove(child);
			RemoveLogicalChild(child);
		}
		void ISchedulerComponentOwner.AddLogicalChild(DependencyObject child) {
			AddLogicalChildCore(child);
		}
		void ISchedulerComponentOwner.RemoveLogicalChild(DependencyObject child) {
			RemoveLogicalChildCore(child);
		}
	}
}
