/*
 * Builds appointment mappings by hand, fills AppointmentItem objects from plain objects and
 * DataTable rows, and writes them back with FillDataObject. Each test runs Map, then Load, edits
 * one side and checks the other: conversions, key columns, start and end rules, shared resources,
 * recurrence exceptions, time zones and reminders.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Data;
using DevExpress.XtraScheduler.Native;
using Xunit;

namespace DevExpress.Xpf.Scheduling.Tests {
	// The source object and item managers hold the WPF scheduler control and do not load under Mono;
	// these tests build the actual mappings and load items the way those managers do.
	public class DataLayerTests {
		const DateTimeSavingMode Mode = DateTimeSavingMode.InEachTimeZone;
		static readonly DateTime Nine = new DateTime(2024, 1, 1, 9, 0, 0);
		/// <summary>
		/// Only Subject raises PropertyChanged, so it is the one row property whose change is
		/// expected to reach an item already loaded.
		/// </summary>
		public class Row : INotifyPropertyChanged {
			string subject;
			public event PropertyChangedEventHandler PropertyChanged;
			public int Id { get; set; }
			public DateTime Start { get; set; }
			public DateTime End { get; set; }
			public int Type { get; set; }
			public string RecurrenceInfo { get; set; }
			public string ResourceId { get; set; }
			public string Reminders { get; set; }
			public string TimeZoneId { get; set; }
			public string Subject {
				get { return subject; }
				set {
					subject = value;
					PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Subject"));
				}
			}
		}
		/// <summary>
		/// With BetweenFieldAndMapping the tests show ConvertBack running from field to item and
		/// Convert from item to field: "CALL" loads as "call" and "review" saves as "REVIEW".
		/// </summary>
		class UpperCaseConverter : ISchedulerMappingConverter {
			public object Convert(object obj, Type targetType, object parameter) {
				return ((string)obj)?.ToUpperInvariant();
			}
			public object ConvertBack(object obj, Type targetType, object parameter) {
				return ((string)obj)?.ToLowerInvariant();
			}
		}
		/// <summary>
		/// Points each mapping at the member named like the mapping, so a custom field mapping
		/// named Room reads and writes the Room column.
		/// </summary>
		static AppointmentActualMappingCollection Map(params MappingBase[] mappings) {
			AppointmentActualMappingCollection result = new AppointmentActualMappingCollection();
			foreach(MappingBase mapping in mappings) {
				mapping.Member = mapping.Name;
				result.AddByPropertyName(mapping.Name, mapping);
			}
			return result;
		}
		/// <summary>
		/// The time zone engine is set before filling, so times arrive converted into the scheduler
		/// zone; recurrence essentials are filled first, the rest after them, and the mappings and
		/// source are attached last.
		/// </summary>
		static AppointmentItem Load(AppointmentActualMappingCollection mappings, object row, TimeZoneInfo schedulerZone = null) {
			AppointmentItem item = new AppointmentItem();
			((IInternalAppointment)item).TimeZoneEngine = new TimeZoneEngine { OperationTimeZone = schedulerZone };
			mappings.FillRecurrenceEssential(item, row);
			mappings.FillPersistentObject(item, row, FillKind.AfterRecurrenceEssentials);
			item.ActualMappings = mappings;
			item.SourceObject = row;
			return item;
		}

		/// <summary>
		/// Start 9:00 and End 10:00 give one hour, and "1, 2" splits into the ids "1" and "2".
		/// Moving Start to 12:00 keeps the hour, so End is written as 13:00, and the ids are joined
		/// back without the space.
		/// </summary>
		[Fact]
		public void PlainObjectsFillItemsAndChangesGoBothWays() {
			var mappings = Map(new AppointmentIdMapping(), new AppointmentSubjectMapping(), new AppointmentStartMapping(Mode), new AppointmentEndMapping(Mode), new AppointmentSharedResourceIdMapping());
			var row = new Row { Id = 7, Subject = "Call", Start = Nine, End = Nine.AddHours(1), ResourceId = "1, 2" };
			AppointmentItem item = Load(mappings, row);
			Assert.Equal(7, item.Id);
			Assert.Equal(TimeSpan.FromHours(1), item.Duration);
			Assert.Equal(new object[] { "1", "2" }, item.ResourceIds);
			row.Subject = "Meeting";
			Assert.Equal("Meeting", item.Subject);
			item.Start = Nine.AddHours(3);
			mappings.FillDataObject(row, item);
			Assert.Equal(Nine.AddHours(4), row.End);
			Assert.Equal("1,2", row.ResourceId);
		}

		/// <summary>
		/// End lies an hour before Start, and the loaded End is pulled up to Start. The string "1"
		/// in Type loads as a pattern and is written back unchanged, while Room passes through as a
		/// custom field.
		/// </summary>
		[Fact]
		public void TableRowConversionsBothWays() {
			var table = new DataTable();
			table.Columns.Add("Start", typeof(DateTime));
			table.Columns.Add("End", typeof(DateTime));
			table.Columns.Add("Subject", typeof(string));
			table.Columns.Add("Type", typeof(string));
			table.Columns.Add("Room", typeof(int));
			table.Rows.Add(Nine, Nine.AddHours(-1), "CALL", "1", 12);
			var subject = new AppointmentSubjectMapping { Converter = new UpperCaseConverter(), ConversionBehavior = MappingConversionBehavior.BetweenFieldAndMapping };
			var mappings = Map(new AppointmentStartMapping(Mode), new AppointmentEndMapping(Mode), subject, new AppointmentItemTypeMapping(), new AppointmentCustomFieldMapping { Name = "Room" });
			AppointmentItem item = Load(mappings, table.DefaultView[0]);
			Assert.Equal(AppointmentType.Pattern, item.Type);
			Assert.Equal(item.Start, item.End);
			Assert.Equal("call", item.Subject);
			Assert.Equal(12, item.CustomFields["Room"]);
			item.Subject = "review";
			item.CustomFields["Room"] = 14;
			mappings.FillDataObject(item.SourceObject, item);
			Assert.Equal("REVIEW", table.Rows[0]["Subject"]);
			Assert.Equal(14, table.Rows[0]["Room"]);
			Assert.Equal("1", table.Rows[0]["Type"]);
		}

		/// <summary>
		/// The first row took key 0 from the auto increment column and the new row ends with 1; the
		/// null label stays DBNull. DataRowView has no public constructor, hence the reflection.
		/// </summary>
		[Fact]
		public void CopyReachesKeyedTableAsNewRowWithNulls() {
			var table = new DataTable();
			DataColumn id = table.Columns.Add("Id", typeof(int));
			id.AutoIncrement = true;
			table.PrimaryKey = new[] { id };
			table.Columns.Add("Start", typeof(DateTime));
			table.Columns.Add("End", typeof(DateTime));
			table.Columns.Add("LabelId", typeof(int));
			table.Rows.Add(null, Nine, Nine.AddHours(1), null);
			var mappings = Map(new AppointmentIdMapping(), new AppointmentStartMapping(Mode), new AppointmentEndMapping(Mode), new AppointmentLabelMapping());
			AppointmentItem copy = Load(mappings, table.DefaultView[0]).Copy();
			var view = (DataRowView)ReflectionUtils.CreateInstance(typeof(DataRowView), table.DefaultView, table.NewRow());
			mappings.FillDataObject(view, copy);
			table.Rows.Add(view.Row);
			Assert.Equal(1, table.Rows[1]["Id"]);
			Assert.Equal(DBNull.Value, table.Rows[1]["LabelId"]);
		}

		/// <summary>
		/// Unlike setting Start on the item, which keeps the duration, a Start change in the row
		/// moves Start alone: 9:30 to 10:00.
		/// </summary>
		[Fact]
		public void StartChangedInSourceKeepsSourceEnd() {
			var table = new DataTable();
			table.Columns.Add("Start", typeof(DateTime));
			table.Columns.Add("End", typeof(DateTime));
			table.Rows.Add(Nine, Nine.AddHours(1));
			AppointmentItem item = Load(Map(new AppointmentStartMapping(Mode), new AppointmentEndMapping(Mode)), table.DefaultView[0]);
			table.Rows[0]["Start"] = Nine.AddMinutes(30);
			Assert.Equal(Nine.AddMinutes(30), item.Start);
			Assert.Equal(Nine.AddHours(1), item.End);
		}

		/// <summary>
		/// The loaded ids are the strings "1" and "2" while the resource id is the integer 2, and
		/// the filter still matches. Moving from resource 1 to 2 raises one ResourceId change with
		/// no empty value between.
		/// </summary>
		[Fact]
		public void SharedNumericResourcesMatchAndMoveWithoutEmptyStep() {
			AppointmentItem item = Load(Map(new AppointmentSharedResourceIdMapping()), new Row { ResourceId = "1, 2" });
			var filter = new AppointmentResourcesMatchFilter { Resources = new[] { new ResourceItem { Id = 2 } }, ResourceSharing = true };
			Assert.True(filter.Calculate(item));
			var moved = new AppointmentItem { ResourceId = 1 };
			var written = new List<object>();
			moved.PropertyChanged += (s, e) => { if(e.PropertyName == "ResourceId") written.Add(moved.ResourceId); };
			moved.ResourceId = 2;
			Assert.Equal(new object[] { 2 }, written);
		}

		/// <summary>
		/// Five daily occurrences start at 9:00. Changing index 2 and deleting index 3 each raise
		/// one Exceptions change on the pattern; moving the changed one raises none. From day two
		/// to six the series gives index 1 at 9:00, index 2 at 12:00, nothing for index 3, and
		/// index 4.
		/// </summary>
		[Fact]
		public void SeriesOccurrencesWithChangedAndDeletedOccurrence() {
			var mappings = Map(new AppointmentStartMapping(Mode), new AppointmentEndMapping(Mode), new AppointmentItemTypeMapping(), new AppointmentRecurrenceInfoMapping(Mode));
			var info = new RecurrenceInfo { Type = RecurrenceType.Daily, Start = Nine, Range = RecurrenceRange.OccurrenceCount, OccurrenceCount = 5 };
			AppointmentItem pattern = Load(mappings, new Row { Start = Nine, End = Nine.AddHours(1), Type = (int)AppointmentType.Pattern, RecurrenceInfo = info.ToXml() });
			var changes = new List<string>();
			pattern.PropertyChanged += (s, e) => changes.Add(e.PropertyName);
			AppointmentItem moved = pattern.GetOccurrence(2);
			Assert.Equal(Nine.AddDays(2), moved.Start);
			moved.Type = AppointmentType.ChangedOccurrence;
			moved.Start = moved.Start.AddHours(3);
			pattern.GetOccurrence(3).Type = AppointmentType.DeletedOccurrence;
			Assert.Equal(new[] { "Exceptions", "Exceptions" }, changes);
			Assert.Null(pattern.GetOccurrence(3));
			var movedRow = new Row();
			mappings.FillDataObject(movedRow, moved);
			AppointmentItem reloaded = Load(mappings, movedRow);
			Assert.Equal(AppointmentType.ChangedOccurrence, reloaded.Type);
			Assert.Equal(2, reloaded.RecurrenceIndex);
			Assert.Equal(info.Id, reloaded.RecurrenceInfoId);
			var series = new RecurrentAppointmentInfo { Pattern = pattern };
			foreach(Appointment exception in ((Appointment)pattern).GetExceptions())
				series.AddException(exception);
			var starts = series.GetOccurrences(new TimeInterval(Nine.Date.AddDays(1), Nine.Date.AddDays(6)), new OccurrenceCache()).Select(x => x.Start).OrderBy(x => x);
			Assert.Equal(new[] { Nine.AddDays(1), Nine.AddDays(2).AddHours(3), Nine.AddDays(4) }, starts);
		}

		/// <summary>
		/// The row is in UTC and the scheduler in UTC+9, so 9:00 loads as 18:00, recurrence start
		/// included. Moving Start to 19:00 writes back 10:00, End 11:00 and recurrence start 10:00.
		/// </summary>
		[Fact]
		public void TimesAreReadInTheAppointmentsOwnZoneAndWrittenBackToIt() {
			var mappings = Map(new AppointmentTimeZoneInfoMapping(), new AppointmentStartMapping(Mode), new AppointmentEndMapping(Mode), new AppointmentItemTypeMapping(), new AppointmentRecurrenceInfoMapping(Mode));
			var info = new RecurrenceInfo { Type = RecurrenceType.Daily, Start = Nine };
			var row = new Row { TimeZoneId = "UTC", Start = Nine, End = Nine.AddHours(1), Type = (int)AppointmentType.Pattern, RecurrenceInfo = info.ToXml() };
			AppointmentItem pattern = Load(mappings, row, TimeZoneInfo.CreateCustomTimeZone("UTC+9", TimeSpan.FromHours(9), "UTC+9", "UTC+9"));
			Assert.Equal(Nine.AddHours(9), pattern.Start);
			Assert.Equal(Nine.AddHours(10), pattern.End);
			Assert.Equal(Nine.AddHours(9), pattern.RecurrenceInfo.Start);
			pattern.Start = pattern.Start.AddHours(1);
			mappings.FillDataObject(row, pattern);
			Assert.Equal(Nine.AddHours(1), row.Start);
			Assert.Equal(Nine.AddHours(2), row.End);
			Assert.Equal(Nine.AddHours(1), RecurrenceInfo.FromXml(row.RecurrenceInfo).Start);
		}

		/// <summary>
		/// The reminder, ten minutes before Start, is snoozed, written through the reminder info
		/// mapping and read into a new item, which gets alert time 8:55 and the ten minute lead.
		/// Dismiss removes it and sets its alert time to MaxValue.
		/// </summary>
		[Fact]
		public void UnboundItemsAndTheirReminders() {
			var items = new AppointmentItemCollection();
			var apt = new AppointmentItem { Id = 1, Start = Nine };
			items.Add(apt);
			Assert.Throws<ArgumentException>(() => items.Add(apt));
			Assert.Same(apt, items.GetById(1));
			var reminder = new Reminder(apt) { TimeBeforeStart = TimeSpan.FromMinutes(10) };
			((IAppointmentReminders)apt).Reminders.Add(reminder);
			Assert.Same(reminder, apt.Reminder.Reminder);
			reminder.Snooze(TimeSpan.FromMinutes(-5));
			var mappings = Map(new AppointmentReminderInfoMapping());
			var row = new Row();
			mappings.FillDataObject(row, apt);
			var stored = new AppointmentItem { Start = Nine };
			mappings.FillPersistentObject(stored, row);
			Assert.Equal(Nine.AddMinutes(-5), stored.Reminder.Reminder.AlertTime);
			Assert.Equal(TimeSpan.FromMinutes(10), stored.Reminder.TimeBeforeStart);
			reminder.Dismiss();
			Assert.Empty(apt.Reminders);
			Assert.Equal(DateTime.MaxValue, reminder.AlertTime);
		}
	}
}
