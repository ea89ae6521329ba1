// Stand-in for the outside MVVM library's behavior that fills an owner's item collection from an items source.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Mvvm.UI.Native {
	public class ItemsAttachedBehaviorCore<TOwner, TItem> where TOwner : DependencyObject where TItem : class {
		/// <summary>
		/// In this stub, defaultTemplate, linkItem, unlinkItem, itemsUpdated, filter and
		/// useSourceItems are accepted but never read, so no source item is skipped, linked or
		/// unlinked and no update callback runs; the library applies them.
		/// </summary>
		public static void OnItemsSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e, DependencyProperty itemsAttachedBehaviorProperty,
			DependencyProperty itemTemplateProperty, DependencyProperty itemTemplateSelectorProperty, DependencyProperty itemStyleProperty,
			Func<TOwner, IList<TItem>> getTarget, Func<TOwner, TItem> createItem,
			DataTemplate defaultTemplate = null, Action<TItem, object> linkItem = null, Action<TItem> unlinkItem = null, Action<TOwner> itemsUpdated = null,
			bool replaceTargetItems = true, bool restoreTargetItems = true, Predicate<object> filter = null, bool useSourceItems = true) {
			TOwner owner = d as TOwner;
			if(owner == null)
				return;
			ItemsAttachedBehaviorCore<TOwner, TItem> oldBehavior = owner.GetValue(itemsAttachedBehaviorProperty) as ItemsAttachedBehaviorCore<TOwner, TItem>;
			IEnumerable source = e.NewValue as IEnumerable;
			List<TItem> savedItems = null;
			if(oldBehavior != null) {
				oldBehavior.Detach(source == null);
				savedItems = oldBehavior.savedItems;
			}
			if(source == null) {
				owner.ClearValue(itemsAttachedBehaviorProperty);
				return;
			}
			ItemsAttachedBehaviorCore<TOwner, TItem> behavior = new ItemsAttachedBehaviorCore<TOwner, TItem>(owner, source, itemTemplateProperty, itemTemplateSelectorProperty, itemStyleProperty,
				getTarget, createItem, restoreTargetItems);
			owner.SetValue(itemsAttachedBehaviorProperty, behavior);
			behavior.Attach(replaceTargetItems, savedItems);
		}
		public static void OnItemsGeneratorTemplatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e, DependencyProperty itemsAttachedBehaviorProperty) {
			ItemsAttachedBehaviorCore<TOwner, TItem> behavior = d.GetValue(itemsAttachedBehaviorProperty) as ItemsAttachedBehaviorCore<TOwner, TItem>;
			if(behavior != null)
				behavior.Regenerate();
		}

		readonly TOwner owner;
		readonly IEnumerable source;
		readonly DependencyProperty itemTemplateProperty, itemTemplateSelectorProperty, itemStyleProperty;
		readonly Func<TOwner, IList<TItem>> getTarget;
		readonly Func<TOwner, TItem> createItem;
		readonly bool restoreTargetItems;
		readonly List<TItem> items = new List<TItem>();
		List<TItem> savedItems;

		ItemsAttachedBehaviorCore(TOwner owner, IEnumerable source, DependencyProperty itemTemplateProperty, DependencyProperty itemTemplateSelectorProperty, DependencyProperty itemStyleProperty,
			Func<TOwner, IList<TItem>> getTarget, Func<TOwner, TItem> createItem, bool restoreTargetItems) {
			this.owner = owner;
			this.source = source;
			this.itemTemplateProperty = itemTemplateProperty;
			this.itemTemplateSelectorProperty = itemTemplateSelectorProperty;
			this.itemStyleProperty = itemStyleProperty;
			this.getTarget = getTarget;
			this.createItem = createItem;
			this.restoreTargetItems = restoreTargetItems;
		}
		IList<TItem> Target { get { return getTarget(owner); } }

		void Attach(bool replaceTargetItems, List<TItem> previouslySaved) {
			savedItems = previouslySaved;
			if(replaceTargetItems && savedItems == null && Target != null) {
				savedItems = new List<TItem>(Target);
				Target.Clear();
			}
			INotifyCollectionChanged notify = source as INotifyCollectionChanged;
			if(notify != null)
				CollectionChangedEventManager.AddHandler(notify, OnSourceCollectionChanged);
			Generate();
		}
		void Detach(bool restore) {
			INotifyCollectionChanged notify = source as INotifyCollectionChanged;
			if(notify != null)
				CollectionChangedEventManager.RemoveHandler(notify, OnSourceCollectionChanged);
			RemoveItems(0, items.Count);
			if(restore && restoreTargetItems && savedItems != null && Target != null) {
				foreach(TItem item in savedItems)
					Target.Add(item);
				savedItems = null;
			}
		}
		void Regenerate() {
			RemoveItems(0, items.Count);
			Generate();
		}
		void Generate() {
			List<object> objects = new List<object>();
			foreach(object obj in source)
				objects.Add(obj);
			InsertItems(0, objects, null);
		}
		void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			switch(e.Action) {
				case NotifyCollectionChangedAction.Add:
					if(e.NewStartingIndex < 0)
						goto default;
					InsertItems(e.NewStartingIndex, e.NewItems, null);
					break;
				case NotifyCollectionChangedAction.Remove:
					if(e.OldStartingIndex < 0)
						goto default;
					RemoveItems(e.OldStartingIndex, e.OldItems.Count);
					break;
				case NotifyCollectionChangedAction.Replace:
					if(e.OldStartingIndex < 0)
						goto default;
					RemoveItems(e.OldStartingIndex, e.OldItems.Count);
					InsertItems(e.OldStartingIndex, e.NewItems, null);
					break;
				case NotifyCollectionChangedAction.Move:
					if(e.OldStartingIndex < 0 || e.NewStartingIndex < 0)
						goto default;
					List<TItem> moved = items.GetRange(e.OldStartingIndex, e.OldItems.Count);
					RemoveItems(e.OldStartingIndex, moved.Count);
					InsertItems(e.NewStartingIndex, e.OldItems, moved);
					break;
				default:
					Regenerate();
					return;
			}
		}
		void InsertItems(int index, IList objects, List<TItem> reused) {
			IList<TItem> target = Target;
			int targetIndex = GetTargetIndex(index);
			for(int i = 0; i < objects.Count; i++) {
				TItem item = reused != null ? reused[i] : CreateItem(objects[i]);
				items.Insert(index + i, item);
				if(target != null)
					target.Insert(Math.Min(targetIndex++, target.Count), item);
			}
		}
		void RemoveItems(int index, int count) {
			IList<TItem> target = Target;
			for(int i = index + count - 1; i >= index; i--) {
				TItem item = items[i];
				items.RemoveAt(i);
				if(target != null)
					target.Remove(item);
			}
		}
		int GetTargetIndex(int index) {
			IList<TItem> target = Target;
			if(target == null)
				return 0;
			int start = -1;
			int before = 0;
			for(int i = 0; i < items.Count; i++) {
				if(start < 0)
					start = target.IndexOf(items[i]);
				if(i < index)
					before++;
			}
			return (start < 0 ? target.Count : start) + before;
		}
		TItem CreateItem(object obj) {
			if(obj is TItem)
				return (TItem)obj;
			DataTemplate template = GetTemplate(obj);
			TItem item = (template != null ? template.LoadContent() as TItem : null) ?? createItem(owner);
			Style style = itemStyleProperty != null ? owner.GetValue(itemStyleProperty) as Style : null;
			if(style != null)
				SetItemValue(item, FrameworkElement.StyleProperty, FrameworkContentElement.StyleProperty, style);
			SetItemValue(item, FrameworkElement.DataContextProperty, FrameworkContentElement.DataContextProperty, obj);
			return item;
		}
		DataTemplate GetTemplate(object obj) {
			DataTemplate template = itemTemplateProperty != null ? owner.GetValue(itemTemplateProperty) as DataTemplate : null;
			DataTemplateSelector selector = itemTemplateSelectorProperty != null ? owner.GetValue(itemTemplateSelectorProperty) as DataTemplateSelector : null;
			if(template == null && selector != null)
				template = selector.SelectTemplate(obj, owner);
			return template;
		}
		static void SetItemValue(TItem item, DependencyProperty elementProperty, DependencyProperty contentElementProperty, object value) {
			if(item is FrameworkElement)
				((FrameworkElement)(object)item).SetValue(elementProperty, value);
			else if(item is FrameworkContentElement)
				((FrameworkContentElement)(object)item).SetValue(contentElementProperty, value);
		}
	}
}
