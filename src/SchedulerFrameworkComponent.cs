/*
 * Base for scheduler elements that attach to an owner and can own logical children themselves.
 * Children added through AddLogicalChildCore go into a private list and also into the base logical
 * tree. LogicalChildren merges the two, so enumeration includes them. Attach stores the owner,
 * runs OnAttached, and then registers this element as the owner's logical child. Detach runs
 * OnDetaching while the owner is still set, unregisters, and then clears the owner. Every
 * dependency property change is also re-raised through DependencyPropertyChanged.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;

namespace DevExpress.Xpf.Scheduling {
    public abstract class SchedulerFrameworkComponent : DXFrameworkContentElement, ISchedulerComponent, ISchedulerComponentOwner {
        /// <summary>
        /// Holds only the children added through AddLogicalChildCore, so LogicalChildren can list
        /// them next to the base children.
        /// </summary>
        readonly List<DependencyObject> logicalChildren = new List<DependencyObject>();

        protected SchedulerFrameworkComponent() {
        }

        public event DependencyPropertyChangedEventHandler DependencyPropertyChanged;

        protected bool IsAttached { get { return Owner != null; } }
        protected ISchedulerComponentOwner Owner { get; private set; }
        #region ILogicalChildrenContainer
        protected override IEnumerator LogicalChildren {
            get {
                return new MergedEnumerator(new[] {
                    base.LogicalChildren, logicalChildren.GetEnumerator()
                });
            }
        }
        #endregion
        protected virtual void OnAttached() { }
        protected virtual void OnDetaching() { }
        /// <summary>
        /// The private list and the base registration are always updated together. The hidden
        /// AddLogicalChild and RemoveLogicalChild throw, which sends callers to these methods.
        /// </summary>
        protected void AddLogicalChildCore(DependencyObject child) {
            logicalChildren.Add(child);
            base.AddLogicalChild(child);
        }
        protected void RemoveLogicalChildCore(DependencyObject child) {
            logicalChildren.Remove(child);
            base.RemoveLogicalChild(child);
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected new void AddLogicalChild(object child) {
            throw new System.InvalidOperationException("Use the AddLogicalChildCore method instead.");
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected new void RemoveLogicalChild(object child) {
            throw new System.InvalidOperationException("Use the RemoveLogicalChildCore method instead.");
        }
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
            base.OnPropertyChanged(e);
            if(DependencyPropertyChanged != null)
                DependencyPropertyChanged(this, e);
        }

        bool ISchedulerComponent.IsStandalone { get { return false; } }
        bool ISchedulerComponent.IsAttached { get { return Owner != null; } }
        ISchedulerComponentOwner ISchedulerComponent.Owner { get { return Owner; } }
        /// <summary>
        /// A null owner throws InvalidOperationException. OnAttached runs before the owner adds
        /// this element to its logical tree.
        /// </summary>
        void ISchedulerComponent.Attach(ISchedulerComponentOwner owner) {
            if(owner == null) throw new System.InvalidOperationException();
            Owner = owner;
            OnAttached();
            Owner.AddLogicalChild(this);
        }
        /// <summary>
        /// Owner is used without a null check, so Detach may only be called while the element is
        /// attached.
        /// </summary>
        void ISchedulerComponent.Detach() {
            OnDetaching();
            Owner.RemoveLogicalChild(this);
            Owner = null;
        }
        /// <summary>
        /// Children handed over through the owner interface take the same path as
        /// AddLogicalChildCore.
        /// </summary>
        void ISchedulerComponentOwner.AddLogicalChild(DependencyObject child) {
            AddLogicalChildCore(child);
        }
        void ISchedulerComponentOwner.RemoveLogicalChild(DependencyObject child) {
            RemoveLogicalChildCore(child);
        }
    }
}
