/*
 * Keeps a bound source object (a plain object, a DataRowView or an OccurrenceDataRowProxy) and
 * copies its changes into this container's mapped fields. Setting SourceObject moves the
 * PropertyChanged subscription from the old object to the new one and caches typed views of it.
 * Each change notification is then pushed through ActualMappings into this container inside
 * NotificationLocker. Changes to CustomFields are re-raised as this container's own
 * PropertyChanged. Dispose unsubscribes, raises BeforeDispose, then clears SourceObject.
 */
using System;
using System.ComponentModel;
using System.Data;
using DevExpress.Xpf.Scheduling;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
namespace DevExpress.Xpf.Scheduling
{
    public abstract class SourceObjectContainer : ISourceObjectContainer, INotifyPropertyChanged, IDisposable, IIdProvider
    {
        #region Fields

        CustomFieldCollection customFields = new CustomFieldCollection();
        object sourceObject;
        SchedulerLocker notificationLocker;
        PropertyChangedEventHandler propertyChanged;
        EventHandler beforeDispose;

        #endregion

        #region Properties
        public abstract object Id { get; set; }

        public object SourceObject
        {
            get
            {
                return sourceObject;
            }
            internal set
            {
                // Re-assigning the current object returns here, so no second handler is added to
                // it.
                if (sourceObject == value)
                    return;
                // This must run before the field changes, because
                // UnsubscribeSourceObjectPropertyChanged reads SourceObject and would otherwise
                // detach from the new object.
                if (sourceObject != null)
                    UnsubscribeSourceObjectPropertyChanged();
                this.sourceObject = value;
                // For a plain object both casts give null, and OnSourceObjectPropertyChanged then
                // reads values by reflection.
                DataRowView = sourceObject as DataRowView;
                OccurrenceRowProxy = sourceObject as OccurrenceDataRowProxy;
                SubscribeSourceObjectPropertyChanged();
            }
        }
        public virtual CustomFieldCollection CustomFields { get { return customFields; } }
        internal ActualMappingCollection ActualMappings { get; set; }
        /// <summary>
        /// The locker is created on first use.
        /// </summary>
        internal SchedulerLocker NotificationLocker { get { return notificationLocker ?? (notificationLocker = new SchedulerLocker()); } }
        protected DataRowView DataRowView { get; set; }
        protected OccurrenceDataRowProxy OccurrenceRowProxy { get; set; }
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged { add { propertyChanged += value; } remove { propertyChanged -= value; } }
        public event EventHandler BeforeDispose { add { beforeDispose += value; } remove { beforeDispose -= value; } }
        #endregion

        public SourceObjectContainer()
        {
            // CustomFields is virtual, so this runs any derived override before the derived
            // constructor, and that override may return null.
            if (CustomFields != null)
                CustomFields.PropertyChanged += this.OnCustomFieldsPropertyChanged;
        }

        void IDisposable.Dispose()
        {
            Dispose();
        }

        void IIdProvider.SetId(object id)
        {
            Id = id;
        }

        #region Dispose
        internal virtual void Dispose()
        {
            this.UnsubscribeSourceObjectPropertyChanged();
            this.RaiseBeforeDispose();
            // This comes after RaiseBeforeDispose, so BeforeDispose handlers can still read
            // SourceObject.
            SourceObject = null;
        }
        #endregion

        #region Methods
        protected virtual void OnSourceObjectPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Without mappings there is nowhere to copy values, so the notification is ignored.
            if (ActualMappings == null)
                return;
            NotificationLocker.DoLockedActionIfNotLocked(delegate
            {
                // A null or empty property name means the whole object changed, so every mapping
                // is refilled from SourceObject.
                if (String.IsNullOrEmpty(e.PropertyName))
                    ActualMappings.FillPersistentObject(this, SourceObject);
                else
                {
                    MappingBase mappingMember = ActualMappings.GetByMember(e.PropertyName);
                    // The finally block clears the row data context set below even if SetValue
                    // throws; the early return only leaves this delegate.
                    try
                    {
                        if (mappingMember == null)
                            return;
                        mappingMember.SetRowDataContext(SourceObject);
                        // Values are read from the occurrence proxy first, then from the
                        // DataRowView, and otherwise from the property of that name found by
                        // reflection.
                        if (OccurrenceRowProxy != null)
                            mappingMember.SetValue(this, OccurrenceRowProxy[e.PropertyName]);
                        else
                            if (DataRowView != null)
                                mappingMember.SetValue(this, DataRowView[e.PropertyName]);
                            else
                                mappingMember.SetValue(this, ReflectionUtils.GetPropertyValue(SourceObject, e.PropertyName));
                    }
                    finally
                    {
                        if (mappingMember != null) mappingMember.ClearRowDataContext();
                    }
                }
            });
        }
        protected void RaisePropertyChanged(string propertyName)
        {
            if (this.propertyChanged != null)
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void SubscribeSourceObjectPropertyChanged()
        {
            INotifyPropertyChanged notify = SourceObject as INotifyPropertyChanged;
            if (notify != null)
                notify.PropertyChanged += new PropertyChangedEventHandler(OnSourceObjectPropertyChanged);
        }

        protected void UnsubscribeSourceObjectPropertyChanged()
        {
            INotifyPropertyChanged notify = SourceObject as INotifyPropertyChanged;
            if (notify != null)
                notify.PropertyChanged -= new PropertyChangedEventHandler(OnSourceObjectPropertyChanged);
        }
        protected void RaiseBeforeDispose()
        {
            if (beforeDispose != null)
                beforeDispose(this, EventArgs.Empty);
        }
        /// <summary>
        /// The custom field's property name is forwarded unchanged, so listeners see it as a
        /// property of this container.
        /// </summary>
        protected virtual void OnCustomFieldsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged(e.PropertyName);
        }
        #endregion
    }
}
