/*
 * Presents either an INotifyCollectionChanged source or an IBindingList source through one
 * CollectionChanged event. Events from the first kind are forwarded as they are, and ListChanged
 * notifications from the second are translated. SetSource switches sources, and its result tells
 * the caller whether the new source has no recognized change interface.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Specialized;

namespace DevExpress.Xpf.Scheduling.Internal {
    class CollectionEventWrapper : INotifyCollectionChanged {
        INotifyCollectionChanged collectionChangedSource;
        IBindingList bindingListSource;
        NotifyCollectionChangedEventHandler collectionChanged;

        /// <summary>
        /// Old subscriptions are dropped first, so calling SetSource again never leaves a handler
        /// on a previous source. Returns false for null, for an INotifyCollectionChanged source,
        /// and for any IBindingList, even one whose SupportsChangeNotification is false and so is
        /// not listened to; returns true only for a non-null source that implements neither.
        /// </summary>
        public bool SetSource(IEnumerable source) {
            if(collectionChangedSource != null) {
                collectionChangedSource.CollectionChanged -= OnSourceCollectionChanged;
                collectionChangedSource = null;
            }
            if(bindingListSource != null) {
                bindingListSource.ListChanged -= OnSourceListChanged;
                bindingListSource = null;
            }
            if(source == null)
                return false;
            collectionChangedSource = source as INotifyCollectionChanged;
            if(collectionChangedSource != null) {
                collectionChangedSource.CollectionChanged += OnSourceCollectionChanged;
                return false;
            } else {
                bindingListSource = source as IBindingList;
                if(bindingListSource != null && bindingListSource.SupportsChangeNotification)
                    bindingListSource.ListChanged += OnSourceListChanged;
            }
            return bindingListSource == null && collectionChangedSource == null;
        }
        void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            if(collectionChanged != null)
                collectionChanged(sender, e);
        }
        void OnSourceListChanged(object sender, ListChangedEventArgs e) {
            if(collectionChanged != null) {
                NotifyCollectionChangedEventArgs ea = ConvertToCollectionChangedEventArgs(e);
                if(ea != null)
                    collectionChanged(sender, ea);
            }
        }
        NotifyCollectionChangedEventArgs ConvertToCollectionChangedEventArgs(ListChangedEventArgs e) {
            switch(e.ListChangedType) {
                case ListChangedType.ItemAdded:
                    return new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, bindingListSource[e.NewIndex], e.NewIndex);
                case ListChangedType.ItemDeleted:
                    // The deleted item is no longer in the list, so a
                    // ListChangedRemovedObjectDummy instance stands in for it.
                    return new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, new ListChangedRemovedObjectDummy(), e.NewIndex);
                case ListChangedType.ItemChanged:
                    // A change to a single property arrives with a PropertyDescriptor and raises
                    // nothing, while a whole-item change becomes a Replace with a dummy as the old
                    // item.
                    if(e.PropertyDescriptor == null)
                        return new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, bindingListSource[e.NewIndex], new ListChangedRemovedObjectDummy(), e.NewIndex);
                    break;
                case ListChangedType.ItemMoved:
                    return new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, bindingListSource[e.NewIndex], e.NewIndex, e.OldIndex);
                case ListChangedType.Reset:
                    return new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
            }
            // Other list change kinds, such as property-descriptor changes, produce no event.
            return null;
        }
        public event NotifyCollectionChangedEventHandler CollectionChanged {
            add { collectionChanged = (NotifyCollectionChangedEventHandler)Delegate.Combine(collectionChanged, value); }
            remove { collectionChanged = (NotifyCollectionChangedEventHandler)Delegate.Remove(collectionChanged, value); }
        }
    }
    sealed class ListChangedRemovedObjectDummy {
    }
}
