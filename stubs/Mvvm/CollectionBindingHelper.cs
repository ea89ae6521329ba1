// Stand-in for the outside MVVM library's helper that keeps two collections in step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace DevExpress.Mvvm {
	public static class CollectionBindingHelper {
		/// <summary>
		/// In both methods of this stub, useWeakReference is ignored and the collection handlers
		/// stay strongly attached until Dispose; the library subscribes weakly when it is true.
		/// </summary>
		public static IDisposable BindOneWay<TTarget, TSource>(IList<TTarget> target, Func<TSource, TTarget> itemGenerator, IEnumerable<TSource> source, bool useWeakReference, bool syncNow) {
			return new Binding((IList)target, x => itemGenerator((TSource)x), source, null, syncNow);
		}
		public static IDisposable Bind<TTarget, TSource>(IList<TTarget> target, Func<TSource, TTarget> itemGenerator, Func<TTarget, TSource> reverseItemGenerator, IList source, bool useWeakReference, bool syncNow) {
			return new Binding((IList)target, x => itemGenerator((TSource)x), source, x => reverseItemGenerator((TTarget)x), syncNow);
		}
		sealed class Binding : IDisposable {
			readonly IList target;
			readonly IEnumerable source;
			readonly Func<object, object> toTarget;
			readonly Func<object, object> toSource;
			bool updating;
			NotifyCollectionChangedEventHandler sourceHandler;
			NotifyCollectionChangedEventHandler targetHandler;
			public Binding(IList target, Func<object, object> toTarget, IEnumerable source, Func<object, object> toSource, bool syncNow) {
				this.target = target;
				this.source = source;
				this.toTarget = toTarget;
				this.toSource = toSource;
				if(syncNow)
					Reset(source, target, toTarget);
				Subscribe(true);
			}
			void Subscribe(bool add) {
				if(add) {
					sourceHandler = CreateHandler(true);
					targetHandler = CreateHandler(false);
				}
				Subscribe(source as INotifyCollectionChanged, sourceHandler, add);
				if(toSource != null)
					Subscribe(target as INotifyCollectionChanged, targetHandler, add);
			}
			static void Subscribe(INotifyCollectionChanged collection, NotifyCollectionChangedEventHandler handler, bool add) {
				if(collection == null)
					return;
				if(add)
					collection.CollectionChanged += handler;
				else
					collection.CollectionChanged -= handler;
			}
			NotifyCollectionChangedEventHandler CreateHandler(bool fromSource) {
				return (sender, e) => OnChanged(fromSource, e);
			}
			void OnChanged(bool fromSource, NotifyCollectionChangedEventArgs e) {
				if(fromSource)
					Sync(e, source, target, toTarget);
				else
					Sync(e, target, (IList)source, toSource);
			}
			void Sync(NotifyCollectionChangedEventArgs e, IEnumerable from, IList to, Func<object, object> convert) {
				if(updating)
					return;
				updating = true;
				try {
					if(e.Action == NotifyCollectionChangedAction.Add && e.NewStartingIndex >= 0) {
						for(int i = 0; i < e.NewItems.Count; i++)
							to.Insert(e.NewStartingIndex + i, convert(e.NewItems[i]));
					} else if(e.Action == NotifyCollectionChangedAction.Remove && e.OldStartingIndex >= 0) {
						for(int i = 0; i < e.OldItems.Count; i++)
							to.RemoveAt(e.OldStartingIndex);
					} else if(e.Action == NotifyCollectionChangedAction.Replace && e.NewStartingIndex >= 0) {
						for(int i = 0; i < e.NewItems.Count; i++)
							to[e.NewStartingIndex + i] = convert(e.NewItems[i]);
					} else
						Reset(from, to, convert);
				} finally {
					updating = false;
				}
			}
			static void Reset(IEnumerable from, IList to, Func<object, object> convert) {
				to.Clear();
				foreach(object item in from)
					to.Add(convert(item));
			}
			public void Dispose() {
				Subscribe(false);
			}
		}
	}
}
