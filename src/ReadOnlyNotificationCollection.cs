/*
 * Wraps a list as a read-only collection that re-raises the list's own change notifications with
 * itself as sender, and adds PropertyChanged for Count and the indexer. The wrapped list must
 * implement INotifyCollectionChanged, or the constructor throws ArgumentException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace DevExpress.Xpf.Scheduling {
    public class ReadOnlyNotificationCollection<T> : ReadOnlyCollection<T>, INotifyCollectionChanged, INotifyPropertyChanged {
        const string CountPropertyName = "Count";
        /// <summary>
        /// Item[] is the property name that WPF bindings watch for indexer changes.
        /// </summary>
        const string IndexerName = "Item[]";
        NotifyCollectionChangedEventHandler collectionChanged;
        PropertyChangedEventHandler propertyChanged;
        public ReadOnlyNotificationCollection(IList<T> collection) : base(collection) {
            var collectionChangedSource = collection as INotifyCollectionChanged;
            if(collectionChangedSource == null) {
                throw new ArgumentException("Collection does not support the INotifyCollectionChanged interface");
            }
            collectionChangedSource.CollectionChanged += new NotifyCollectionChangedEventHandler(OnCollectionChanged);
        }
        public event NotifyCollectionChangedEventHandler CollectionChanged {
            add { collectionChanged = (NotifyCollectionChangedEventHandler)Delegate.Combine(collectionChanged, value); }
            remove { collectionChanged = (NotifyCollectionChangedEventHandler)Delegate.Remove(collectionChanged, value); }
        }
        public event PropertyChangedEventHandler PropertyChanged {
            add { propertyChanged = (PropertyChangedEventHandler)Delegate.Combine(propertyChanged, value); }
            remove { propertyChanged = (PropertyChangedEventHandler)Delegate.Remove(propertyChanged, value); }
        }
        /// <summary>
        /// Nothing is raised, not even PropertyChanged, while CollectionChanged has no subscribers.
        /// Add and Remove change Count and contents, Move and Replace change only contents, and
        /// Reset raises no property change. When a property notification is raised, it goes out
        /// before the collection event.
        /// </summary>
        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            if(collectionChanged == null)
                return;
            switch(e.Action) {
                case NotifyCollectionChangedAction.Move:
                    RaisePropertyChanged(IndexerName);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    RaisePropertyChanged(CountPropertyName);
                    RaisePropertyChanged(IndexerName);
                    break;
                case NotifyCollectionChangedAction.Add:
                    RaisePropertyChanged(CountPropertyName);
                    RaisePropertyChanged(IndexerName);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    RaisePropertyChanged(IndexerName);
                    break;
            }
            // The original event arguments are passed on unchanged; only the sender is replaced.
            collectionChanged(this, e);
        }
        void RaisePropertyChanged(string propertyName) {
            if (propertyChanged == null)
                return;
            propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
