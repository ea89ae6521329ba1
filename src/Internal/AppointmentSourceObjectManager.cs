/*
 * Connects scheduler appointment items to the appointments source, which is either a DataTable or
 * a list of plain objects, and copies field values both ways through a collection of named
 * mappings. CreateActualMappings builds that collection, and CreateMappingCore chooses the mapping
 * class for each name. LoadObjectCore turns one source object into an item. Before it fills a new
 * item, it tries to reuse one from the new-window cache, from a pattern's exceptions or from the
 * occurrence cache. Patterns and their exceptions can load in either order, so a dictionary keyed
 * by recurrence info id lets SortOutAppointment join them whichever arrives first.
 * AssignSourceObject, AddToSource, InsertToSource and RemoveFromSource write the other way.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.Collections;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;
using System.Data;
using DevExpress.XtraScheduler.Native;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraScheduler.Internal;
using DevExpress.XtraScheduler.Data;
using DevExpress.XtraScheduler.Xml;
using DevExpress.Mvvm.Native;
namespace DevExpress.Xpf.Scheduling.Internal {
	class AppointmentSourceObjectManager : SourceObjectManager<AppointmentItem, AppointmentMappings, AppointmentItemCollection> {
		/// <summary>
		/// Keyed by RecurrenceInfoId; each entry holds the pattern once it has loaded and the
		/// exceptions recorded for that id. It is emptied together with the items in ClearItems.
		/// </summary>
		Dictionary<object, RecurrentAppointmentInfo> recurrentAptCache;
		public AppointmentSourceObjectManager(DataSource dataSource)
			: base(dataSource) {
		}
		/// <summary>
		/// Set from outside; LoadObjectCore calls it without a null check whenever a base
		/// appointment's recurrence info is a PatternReference.
		/// </summary>
		public OccurrenceCache OccurrenceCache { get; set; }
		protected override string IdMappingName { get { return "Id"; } }
		protected override object OriginalSource { get { return DataSource.AppointmentsSource; } }
		protected override AppointmentItemCollection Items { get { return Scheduler.InternalAppointmentItems; } }
		AppointmentActualMappingCollection AppointmentActualMappings { get; set; }
		/// <summary>
		/// Created on first use, so ClearItems and the lookups never see a null dictionary.
		/// </summary>
		Dictionary<object, RecurrentAppointmentInfo> RecurrentAptCache {
			get {
				if (recurrentAptCache == null)
					recurrentAptCache = new Dictionary<object, RecurrentAppointmentInfo>();
				return recurrentAptCache;
			}
		}
		/// <summary>
		/// Builds a source object for an item that exists only in the scheduler, copies every
		/// mapped field into it and then links it back as the item's SourceObject. The time zone
		/// engine is given to the item before FillDataObject reads its values through the mappings.
		/// </summary>
		public void AssignSourceObject(AppointmentItem apt) {
			if (!IsReady)
				return;
			object sourceObject = CreateSourceObject(apt);
			((IInternalAppointment)apt).TimeZoneEngine = Scheduler.TimeZoneEngine;
			ActualMappings.FillDataObject(sourceObject, apt);
			apt.SourceObject = sourceObject;
		}
		/// <summary>
		/// For a DataTable, an OccurrenceDataRowProxy is turned into a real row view of the table,
		/// and that row view is returned in place of the proxy, so callers must keep the return
		/// value. Any other object must already be a DataRowView. For a list source, the object is
		/// appended and, under ManualUpdate, loaded at the last index. When not ready, the input
		/// comes back unchanged.
		/// </summary>
		public object AddToSource(object sourceObject) {
			if (!IsReady)
				return sourceObject;
			if (DataTable != null) {
				OccurrenceDataRowProxy proxy = sourceObject as OccurrenceDataRowProxy;
				if (proxy != null) {
					DataRowView dataRowView = proxy.ToDataRowView(DataTable);
					DataTable.Rows.Add(dataRowView.Row);
					return dataRowView;
				} else {
					DataTable.Rows.Add(((DataRowView)sourceObject).Row);
					return sourceObject;
				}
			} else {
				IList list = EnumerableSource.AsListOrDefault();
				if (list != null)
					list.Add(sourceObject);
				if (ManualUpdate)
					LoadObject(sourceObject, list.Count - 1);
				return sourceObject;
			}
		}
		/// <summary>
		/// Works like AddToSource, but index is used both as the row position in the table and as
		/// the list position passed to LoadObject.
		/// </summary>
		public object InsertToSource(object sourceObject, int index) {
			if (!IsReady)
				return sourceObject;
			if (DataTable != null) {
				OccurrenceDataRowProxy proxy = sourceObject as OccurrenceDataRowProxy;
				if (proxy != null) {
					DataRowView dataRowView = proxy.ToDataRowView(DataTable);
					DataTable.Rows.InsertAt(dataRowView.Row, index);
					return dataRowView;
				} else {
					DataTable.Rows.InsertAt(((DataRowView)sourceObject).Row, index);
					return sourceObject;
				}
			} else {
				IList list = EnumerableSource.AsListOrDefault();
				if (list != null)
					list.Insert(index, sourceObject);
				if (ManualUpdate)
					LoadObject(sourceObject, index);
				return sourceObject;
			}
		}
		/// <summary>
		/// Under ManualUpdate the position is read before the object is removed, because IndexOf
		/// could no longer find it afterwards; RemoveObject then drops the item at that position.
		/// With a DataTable, the sourceObject must be a DataRowView.
		/// </summary>
		public void RemoveFromSource(object sourceObject) {
			if (!IsReady)
				return;
			if (DataTable != null) {
				DataTable.Rows.Remove(((DataRowView)sourceObject).Row);
			} else {
				IList list = EnumerableSource.AsListOrDefault();
				int index = 0;
				if (ManualUpdate)
					index = list.IndexOf(sourceObject);
				if (list != null)
					list.Remove(sourceObject);
				if (ManualUpdate)
					RemoveObject(index);
			}
		}
		/// <summary>
		/// Returns null for a null id, for an id never seen, and for an id whose exceptions have
		/// loaded but whose pattern has not.
		/// </summary>
		public AppointmentItem FindPatternInLoadCache(object recurrenceInfoId) {
			if (recurrenceInfoId == null)
				return null;
			RecurrentAppointmentInfo rec = DictionaryExt.Get(RecurrentAptCache, recurrenceInfoId);
			if (rec == null)
				return null;
			return (AppointmentItem)rec.Pattern;
		}
		/// <summary>
		/// The first pattern stored for an id is kept; a later call with the same id leaves it in
		/// place.
		/// </summary>
		public void AddPatternToLoadCache(AppointmentItem pattern) {
			RecurrentAppointmentInfo rec = DictionaryExt.GetOrAdd(RecurrentAptCache, pattern.RecurrenceInfoId, () => new RecurrentAppointmentInfo());
			if (rec.Pattern == null)
				rec.Pattern = pattern;
		}
		/// <summary>
		/// Unlike LoadObjectCore, it neither inserts the item into the scheduler nor looks at any
		/// cache or the recurrence cache; the caller gets a detached item.
		/// </summary>
		public override AppointmentItem LoadNewItem(object sourceObject) {
			AppointmentItem newItem = CreateObjectItem();
			newItem.DisableChecks = true;
			ActualMappings.FillPersistentObject(newItem, sourceObject);
			return newItem;
		}
		/// <summary>
		/// Emptying the pattern cache along with the items stops later exceptions from being
		/// attached to patterns that are no longer in the collection.
		/// </summary>
		protected override void ClearItems() {
			base.ClearItems();
			RecurrentAptCache.Clear();
		}
		/// <summary>
		/// Start and End are always mapped; every other field is added only when its mapping is
		/// set, and custom fields come last under their own names. The order of the added mappings
		/// is the order FillPersistentObject applies them.
		/// </summary>
		protected override void CreateActualMappings() {
			AppointmentActualMappings = new AppointmentActualMappingCollection();
			ActualMappings = AppointmentActualMappings;
			// The appointment's time zone is read first: Start and End are converted from it.
			Mappings.TimeZoneId.Do(m => AddMapping(AppointmentActualMappings, "TimeZoneId", m));
			AddMapping(AppointmentActualMappings, "Start", Mappings.Start);
			AddMapping(AppointmentActualMappings, "End", Mappings.End);
			Mappings.Id.Do(m => AddMapping(AppointmentActualMappings, "Id", m));
			Mappings.AllDay.Do(m => AddMapping(AppointmentActualMappings, "AllDay", m));
			Mappings.Subject.Do(m => AddMapping(AppointmentActualMappings, "Subject", m));
			Mappings.Description.Do(m => AddMapping(AppointmentActualMappings, "Description", m));
			Mappings.Location.Do(m => AddMapping(AppointmentActualMappings, "Location", m));
			Mappings.LabelId.Do(m => AddMapping(AppointmentActualMappings, "LabelId", m));
			Mappings.StatusId.Do(m => AddMapping(AppointmentActualMappings, "StatusId", m));
			Mappings.ResourceId.Do(m => AddMapping(AppointmentActualMappings, "ResourceId", "ResourceIds", m));
			Mappings.QueryStart.Do(m => AddMapping(AppointmentActualMappings, "QueryStart", m));
			Mappings.QueryEnd.Do(m => AddMapping(AppointmentActualMappings, "QueryEnd", m));
			Mappings.RecurrenceInfo.Do(m => AddMapping(AppointmentActualMappings, "RecurrenceInfo", m));
			Mappings.Reminder.Do(m => AddMapping(AppointmentActualMappings, "Reminders", m));
			Mappings.Type.Do(m => AddMapping(AppointmentActualMappings, "Type", m));
			foreach (CustomFieldMapping mapping in Mappings.CustomFieldMappings) {
				AddMapping(AppointmentActualMappings, mapping.Name, mapping.Mapping);
			}
		}
		/// <summary>
		/// Names not listed here, which include every custom field name, get a custom field
		/// mapping. Start, End and RecurrenceInfo take the data source's DateTimeSavingMode.
		/// ResourceId chooses the shared-resource mapping when ResourceSharing is on. A null or
		/// empty name yields null.
		/// </summary>
		protected override MappingBase CreateMappingCore(string name) {
			if (string.IsNullOrEmpty(name))
				return null;
			switch (name) {
				case "Id":
					return new AppointmentIdMapping();
				case "Start":
					return new AppointmentStartMapping(this.DataSource.DateTimeSavingMode);
				case "End":
					return new AppointmentEndMapping(this.DataSource.DateTimeSavingMode);
				case "AllDay":
					return new AppointmentAllDayMapping();
				case "Subject":
					return new AppointmentSubjectMapping();
				case "Description":
					return new AppointmentDescriptionMapping();
				case "Location":
					return new AppointmentLocationMapping();
				case "LabelId":
					return new AppointmentLabelMapping();
				case "StatusId":
					return new AppointmentStatusMapping();
				case "ResourceId":
					if (!this.DataSource.ResourceSharing)
						return new AppointmentResourceIdMapping();
					else
						return new AppointmentSharedResourceIdMapping();
				case "QueryStart":
					return new AppointmentOriginalOccurrenceStartMapping();
				case "QueryEnd":
					return new AppointmentOriginalOccurrenceEndMapping();
				case "RecurrenceInfo":
					return new AppointmentRecurrenceInfoMapping(this.DataSource.DateTimeSavingMode);
				case "Reminders":
					return new AppointmentReminderInfoMapping();
				case "Type":
					return new AppointmentItemTypeMapping();
				case "TimeZoneId":
					return new AppointmentTimeZoneInfoMapping();
				default:
					return new AppointmentCustomFieldMapping();
			}
		}
		protected override AppointmentItem CreateObjectItem() {
			return new AppointmentItem();
		}
		/// <summary>
		/// Tries four sources in order: an item from the new-window cache, an exception that the
		/// loaded pattern already holds, an occurrence waiting in OccurrenceCache, and finally a
		/// newly filled item. The first match is placed at index and ends the call; the item
		/// created at the top is then discarded.
		/// </summary>
		protected override void LoadObjectCore(object sourceObject, int index, bool replace) {
			// A table row comes back in the view's own row view, so cached items are keyed by row.
			object cacheKey = sourceObject is DataRowView ? ((DataRowView)sourceObject).Row : sourceObject;
			// The cached item is reused with the incoming source object and taken out of the
			// cache, so the same row can't match it again.
			AppointmentItem newWindowCachedItem = DictionaryExt.Get(Scheduler.NewWindowAppointmentCache, cacheKey);
			if (newWindowCachedItem != null) {
				newWindowCachedItem.SourceObject = sourceObject;
				SortOutAppointment(newWindowCachedItem, index, replace);
				Scheduler.NewWindowAppointmentCache.Remove(cacheKey);
				return;
			}
			AppointmentItem newItem = CreateObjectItemCore();
			((IInternalAppointment)newItem).TimeZoneEngine = Scheduler.TimeZoneEngine;
			// Without recurrence support, everything is filled in the single pass below.
			if (Mappings.SupportsRecurrence) {
				object recurrenceInfoObject = null;
				try {
					// Only Type, TimeZoneId and RecurrenceInfo are read here; the pattern lookups below need
					// them before the rest of the fields are filled.
					recurrenceInfoObject= AppointmentActualMappings.FillRecurrenceEssential(newItem, sourceObject);
				} catch {
					throw;
				}
				// Example: a changed occurrence for pattern id X at RecurrenceIndex 3 loads after
				// pattern X, and X already holds an exception at index 3. That existing exception
				// object is placed at index instead of the new item.
				if (newItem.IsException) {
					AppointmentItem pattern = FindPatternInLoadCache(newItem.RecurrenceInfoId);
					if (pattern != null) {
						AppointmentItem exception = pattern.FindException(newItem.RecurrenceIndex);
						if (exception != null) {
							// The reused object came from outside this load, so it is given the
							// current mappings before it is placed.
							exception.ActualMappings = ActualMappings;
							PutAppointmentToCollection(exception, index, replace);
							return;
						}
					}
				}
				// A base appointment whose recurrence info is a PatternReference may match an
				// occurrence already in OccurrenceCache. That same instance is taken out of the
				// cache and placed in the collection in place of a new one.
				if (newItem.IsBase && recurrenceInfoObject != null) {
					PatternReference pattern = recurrenceInfoObject as PatternReference;
					if (pattern != null) {
						AppointmentItem occurrence = OccurrenceCache.GetOccurrence(pattern.Id, pattern.RecurrenceIndex) as AppointmentItem;
						if(occurrence != null) {
							OccurrenceCache.RemoveOccurrence(pattern.Id, pattern.RecurrenceIndex);
							occurrence.ActualMappings = ActualMappings;
							PutAppointmentToCollection(occurrence, index, replace);
							return;
						}
					}
				}
			}
			try {
				// When recurrence is supported, TimeZoneId and RecurrenceInfo were already applied above and
				// are skipped here so they are not applied a second time.
				AppointmentActualMappings.FillPersistentObject(newItem, sourceObject, Mappings.SupportsRecurrence? FillKind.AfterRecurrenceEssentials:FillKind.All);
			} catch {
				throw;
			}
			// These are set only after filling succeeds, so a MappingException leaves the new item
			// unlinked and never inserted.
			newItem.ActualMappings = ActualMappings;
			newItem.SourceObject = sourceObject;
			try {
				SortOutAppointment(newItem, index, replace);
			} catch {
				throw;
			}
		}
		/// <summary>
		/// Brackets a reload: the selection saved here is restored in AfterLoadObjects onto the
		/// items loaded in between.
		/// </summary>
		protected override void BeforeLoadObjects() {
			Scheduler.AppointmentSelectionController.SaveSelectedAppointments();
		}
		protected override void AfterLoadObjects() {
			Scheduler.AppointmentSelectionController.RestoreSelectedAppointments();
		}
		/// <summary>
		/// An object returned by the CreateSourceObject event wins. For a table, an occurrence gets
		/// a proxy that AddToSource or InsertToSource later turns into a row; any other type gets a
		/// row view over DefaultView that wraps a new row not yet added to the table. For a list
		/// source, a new instance of SourceObjectType is built.
		/// </summary>
		object CreateSourceObject(AppointmentItem apt) {
			if (!IsReady)
				return null;
			object result = DataSource.RaiseCreateSourceObject(apt);
			if (result != null)
				return result;
			if (DataTable != null) {
				if (apt.Type == AppointmentType.Occurrence)
					return new OccurrenceDataRowProxy();
				DataRow row = DataTable.NewRow();
				return ReflectionUtils.CreateInstance(typeof(DataRowView), DataTable.DefaultView, row);
			} else {
				// If the type can't be built, for example when it has no default constructor, the
				// error reaches the caller.
				result = ReflectionUtils.CreateInstance(SourceObjectType);
			}
			return result;
		}
		/// <summary>
		/// Normal items and occurrences are inserted as they are; patterns and exceptions also go
		/// through the recurrence cache; any other type is disposed and not inserted.
		/// </summary>
		void SortOutAppointment(AppointmentItem apt, int index, bool replace) {
			RecurrentAppointmentInfo info;
			object keyID;
			switch (apt.Type) {
				case AppointmentType.Normal:
				case AppointmentType.Occurrence:
					PutAppointmentToCollection(apt, index, replace);
					break;
				case AppointmentType.Pattern:
					keyID = apt.RecurrenceInfoId;
					// An entry that exists before this pattern means exceptions were recorded
					// first. Example: exceptions for id X at rows 0 and 1, then pattern X at row
					// 2: the scan finds both in Items and adds them to the pattern.
					bool exceptionsLoaded = RecurrentAptCache.ContainsKey(keyID);
					info = DictionaryExt.GetOrAdd(RecurrentAptCache, keyID, () => new RecurrentAppointmentInfo());
					info.Pattern = apt;
					PutAppointmentToCollection(apt, index, replace);
					// Exceptions met before their pattern are joined to it now.
					if (exceptionsLoaded)
						foreach (AppointmentItem item in Items)
							if (item.IsException && Equals(item.RecurrenceInfoId, keyID))
								apt.AddException(item);
					break;
				// The exception is always recorded in the cache entry, and it is added to the
				// pattern directly if the pattern has already loaded; otherwise the pattern's scan
				// picks it up later.
				case AppointmentType.ChangedOccurrence:
				case AppointmentType.DeletedOccurrence:
					keyID = apt.RecurrenceInfoId;
					info = DictionaryExt.GetOrAdd(RecurrentAptCache, keyID, () => new RecurrentAppointmentInfo());
					info.AddException(apt);
					PutAppointmentToCollection(apt, index, replace);
					if (info.Pattern != null)
						((AppointmentItem)info.Pattern).AddException(apt);
					break;
				default:
					apt.Dispose();
					break;
			}
		}
		/// <summary>
		/// With replace the item overwrites the slot at index; otherwise it is inserted there and
		/// later items shift down by one.
		/// </summary>
		void PutAppointmentToCollection(AppointmentItem apt, int index, bool replace) {
			if (replace)
				Scheduler.AppointmentItems[index] = apt;
			else
				Scheduler.AppointmentItems.Insert(index, apt);
		}
	}
	/// <summary>
	/// A named collection of mappings with two extra lookups: MemberCache by source member, kept in
	/// step by the insert, remove and clear hooks, and PropertyNameCache, filled only by
	/// AddByPropertyName.
	/// </summary>
	public class ActualMappingCollection : NamedItemNotificationCollection<MappingBase> {
		#region Fields
		/// <summary>
		/// One entry per member: if two mappings share a member, the later insert wins, and
		/// removing either of them deletes the entry.
		/// </summary>
		Dictionary<string, MappingBase> memberCache;
		Dictionary<string, MappingBase> propertyNameCache;
		#endregion
		#region Properties
		Dictionary<string, MappingBase> MemberCache {
			get {
				if (memberCache == null)
					memberCache = new Dictionary<string, MappingBase>();
				return memberCache;
			}
		}
		Dictionary<string, MappingBase> PropertyNameCache {
			get {
				if (propertyNameCache == null)
					propertyNameCache = new Dictionary<string, MappingBase>();
				return propertyNameCache;
			}
		}
		#endregion
		/// <summary>
		/// Copies source values into the item in collection order, reading a DataRowView by column
		/// name and any other object by reflection on the member name. The row data context is
		/// cleared in finally even on error. The first failure is rethrown as a MappingException
		/// naming that mapping, and the remaining mappings are not applied.
		/// </summary>
		public virtual void FillPersistentObject(object item, object dataObject) {
			foreach (MappingBase mapping in this) {
				try {
					mapping.SetRowDataContext(dataObject);
					DataRowView rowView = dataObject as DataRowView;
					if (rowView != null)
						mapping.SetValue(item, rowView[mapping.Member]);
					else
						mapping.SetValue(item, ReflectionUtils.GetPropertyValue(dataObject, mapping.Member));
				} catch (Exception e) {
					throw new MappingException(mapping.Name, e);
				} finally {
					mapping.ClearRowDataContext();
				}
			}
		}
		public MappingBase GetByPropertyName(string propertyName) {
			return DictionaryExt.Get(PropertyNameCache, propertyName);
		}
		/// <summary>
		/// The property-name entry is added only when Add reports a non-negative index; a repeated
		/// propertyName makes Dictionary.Add throw.
		/// </summary>
		public virtual void AddByPropertyName(string propertyName, MappingBase value) {
			if (Add(value) < 0)
				return;
			PropertyNameCache.Add(propertyName, value);
		}
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public new int Add(MappingBase value) {
			return base.Add(value);
		}
		/// <summary>
		/// Copies item values into the source. A row gets DBNull for null, except that a null bound
		/// for an AutoIncrement column is skipped so the table supplies the key; for example, a
		/// null Id leaves an auto-increment Id column untouched. Proxies take raw values, including
		/// null, and other objects are set by reflection.
		/// </summary>
		public void FillDataObject(object dataObject, object item) {
			foreach (MappingBase mapping in this) {
				DataRowView rowView = dataObject as DataRowView;
				if (rowView != null) {
					object value = mapping.GetValue(item);
					if (value != null || !rowView.Row.Table.Columns[mapping.Member].AutoIncrement)
						rowView[mapping.Member] = value ?? DBNull.Value;
				} else {
					OccurrenceDataRowProxy proxy = dataObject as OccurrenceDataRowProxy;
					if (proxy != null)
						proxy[mapping.Member] = mapping.GetValue(item);
					else
						ReflectionUtils.SetPropertyValue(dataObject, mapping.Member, mapping.GetValue(item));
				}
			}
		}
		/// <summary>
		/// Returns true for an empty sequence and false at the first name with no mapping.
		/// </summary>
		public bool CheckMappings(IEnumerable<string> mappingNames) {
			foreach (string mappingName in mappingNames)
				if (this[mappingName] == null)
					return false;
			return true;
		}
		public MappingBase GetByMember(string member) {
			return DictionaryExt.Get(MemberCache, member);
		}
		protected override string GetItemName(MappingBase item) {
			return item.Name;
		}
		protected override void OnInsertComplete(int index, MappingBase value) {
			base.OnInsertComplete(index, value);
			MemberCache[value.Member] = value;
		}
		protected override void OnRemoveComplete(int index, MappingBase value) {
			base.OnRemoveComplete(index, value);
			MemberCache.Remove(value.Member);
		}
		protected override void OnClearComplete() {
			base.OnClearComplete();
			MemberCache.Clear();
		}
	}
	public class AppointmentActualMappingCollection : ActualMappingCollection {
		/// <summary>
		/// Applies only Type, TimeZoneId and RecurrenceInfo, in that order, and returns what the
		/// recurrence mapping reports, or null when there is no RecurrenceInfo mapping.
		/// </summary>
		public object FillRecurrenceEssential(object item, object dataObject) {
			DataRowView rowView = dataObject as DataRowView;
			MappingBase typeMapping = this["Type"];
			if (typeMapping != null) {
				try {
					if (rowView != null)
						typeMapping.SetValue(item, rowView[typeMapping.Member]);
					else
						typeMapping.SetValue(item, ReflectionUtils.GetPropertyValue(dataObject, typeMapping.Member));
				} catch (Exception e) {
					throw new MappingException(typeMapping.Name, e);
				}
			}
			// The appointment's time zone comes before RecurrenceInfo, whose start is converted from it.
			MappingBase timeZoneMapping = this["TimeZoneId"];
			if (timeZoneMapping != null)
				timeZoneMapping.SetValue(item, rowView != null ? rowView[timeZoneMapping.Member] : ReflectionUtils.GetPropertyValue(dataObject, timeZoneMapping.Member));
			AppointmentRecurrenceInfoMapping recurrenceInfoMapping = this["RecurrenceInfo"] as AppointmentRecurrenceInfoMapping;
			if (recurrenceInfoMapping != null) {
				try {
					if (rowView != null)
						return recurrenceInfoMapping.SetValueAndGetRecurrenceInfo(item, rowView[recurrenceInfoMapping.Member]);
					else 
						return recurrenceInfoMapping.SetValueAndGetRecurrenceInfo(item, ReflectionUtils.GetPropertyValue(dataObject, recurrenceInfoMapping.Member));
				} catch (Exception e) {
					throw new MappingException(recurrenceInfoMapping.Name, e);
				}
			}
			return null;
		}
		public void FillPersistentObject(object item, object dataObject) {
			FillPersistentObject(item, dataObject, FillKind.All);
		}
		/// <summary>
		/// Type is applied first only for FillKind.All; AfterRecurrenceEssentials assumes
		/// FillRecurrenceEssential already set it. The loop always skips Type so it is never
		/// applied twice, and under AfterRecurrenceEssentials it also skips RecurrenceInfo and
		/// TimeZoneId.
		/// </summary>
		public void FillPersistentObject(object item, object dataObject, FillKind fillKind) {
			DataRowView rowView = dataObject as DataRowView;
			if (fillKind == FillKind.All) {
				MappingBase typeMapping = this["Type"];
				if (typeMapping != null) {
					try {
						typeMapping.SetRowDataContext(dataObject);
						if (rowView != null)
							typeMapping.SetValue(item, rowView[typeMapping.Member]);
						else
							typeMapping.SetValue(item, ReflectionUtils.GetPropertyValue(dataObject, typeMapping.Member));
					} catch (Exception e) {
						throw new MappingException(typeMapping.Name, e);
					} finally {
						typeMapping.SetRowDataContext(null);
					}
				}
			}
			foreach (MappingBase mapping in this) {
				if (mapping.Name == "Type")
					continue;
				if (fillKind == FillKind.AfterRecurrenceEssentials && (mapping.Name == "RecurrenceInfo" || mapping.Name == "TimeZoneId"))
					continue;
				try {
					mapping.SetRowDataContext(dataObject);
					if (rowView != null)
						mapping.SetValue(item, rowView[mapping.Member]);
					else
						mapping.SetValue(item, ReflectionUtils.GetPropertyValue(dataObject, mapping.Member));
				} catch (Exception e) {
					throw new MappingException(mapping.Name, e);
				} finally {
					mapping.SetRowDataContext(null);
				}
			}
		}
	}
	/// <summary>
	/// The message names the failing mapping, and the inner exception keeps the error that mapping
	/// raised.
	/// </summary>
	public class MappingException : InvalidOperationException {
		public MappingException() : base() { }
		public MappingException(string mappingName)
			: base(string.Format("Error in the {0} mapping", mappingName)) {
		}
		public MappingException(string mappingName, Exception innerException)
			: base(string.Format("Error in the {0} mapping", mappingName), innerException) {
		}
	}
}
