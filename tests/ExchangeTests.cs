/*
 * Runs recurring series through iCalendar import and export and through the mail client exchange.
 * The nested exporter and importer store each appointment's foreign id in a custom field and call
 * SynchronizeCore directly; the label exporter answers label lookups from its own array.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.iCalendar;
using DevExpress.XtraScheduler.Outlook;
using DevExpress.XtraScheduler.Outlook.Interop;
using DevExpress.XtraScheduler.Outlook.Native;
using Xunit;

namespace DevExpress.Xpf.Scheduling.Tests {
	// The iCalendar and Outlook importers and exporters hold the WPF scheduler control and do not load
	// under Mono; these tests go through the iCalendar import's exception creator and unbound buffer,
	// and through the core's iCalendar export and mail-client exchange over plain appointment lists.
	public class ExchangeTests {
		static readonly DateTime Nine = new DateTime(2024, 1, 1, 9, 0, 0);
		class Label : IAppointmentLabel {
			public object Id { get; set; }
			public string Caption { get; set; }
			public int ColorValue { get; set; }
			public string NamedColorValue { get; set; }
		}
		/// <summary>
		/// Counts the appointments list as the source, reports every status as Busy, and finds a
		/// label by Equals on its id, giving null for an unknown id.
		/// </summary>
		class LabelExporter : iCalendarExporter {
			public Label[] Labels { get; set; }
			protected override int CalculateSourceObjectCount() { return Appointments.Count; }
			protected override AppointmentStatusType GetStatusTypeById(object statusId) { return AppointmentStatusType.Busy; }
			protected override IAppointmentLabel GetLabelById(object labelId) { return Labels.FirstOrDefault(x => Equals(x.Id, labelId)); }
		}
		/// <summary>
		/// An exception gets an id built from the mail item's EntryID and its recurrence index,
		/// distinguishing each changed or deleted occurrence from its series; other appointments
		/// use the EntryID alone.
		/// </summary>
		static object ForeignId(Appointment apt, _AppointmentItem olApt) {
			return apt.IsException ? OutlookUtils.GetRecurrenceEntryId(olApt.EntryID, apt.RecurrenceIndex) : olApt.EntryID;
		}
		class Exporter : OutlookExportSynchronizer {
			public override bool KeepOutlookData { get; set; }
			public override void Synchronize() { SynchronizeCore(); }
			protected override object GetAppointmentForeignIdCore(Appointment apt) { return apt.CustomFields[ForeignIdFieldName]; }
			protected override void SetAppointmentForeignId(Appointment apt, _AppointmentItem olApt) { apt.CustomFields[ForeignIdFieldName] = ForeignId(apt, olApt); }
			protected override OutlookExchangeManager CreateExchangeManager() { return new OutlookExportSynchronizeManager(this); }
		}
		class Importer : OutlookImportSynchronizer {
			public Importer() { AppointmentFactory = () => new AppointmentItem(); }
			public override bool KeepSchedulerData { get; set; }
			public override void Synchronize() { SynchronizeCore(); }
			protected override object GetAppointmentForeignIdCore(Appointment apt) { return apt.CustomFields[ForeignIdFieldName]; }
			protected override void SetAppointmentForeignId(Appointment apt, _AppointmentItem olApt) { apt.CustomFields[ForeignIdFieldName] = ForeignId(apt, olApt); }
			protected override OutlookExchangeManager CreateExchangeManager() { return new OutlookImportSynchronizeManager(this); }
		}

		/// <summary>
		/// Exceptions added before and after their pattern still join it, while an item of plain
		/// Exception type is left out and disposed. Index 1 then starts at 11:00 on the second day
		/// and index 2 yields no occurrence.
		/// </summary>
		[Fact]
		public void ImportedExceptionsJoinTheirSeries() {
			var creator = new PatternExceptionCreator();
			var pattern = (AppointmentItem)creator.CreateSingleOccurrencePattern(Nine);
			pattern.Start = Nine;
			pattern.RecurrenceInfo.Range = RecurrenceRange.OccurrenceCount;
			pattern.RecurrenceInfo.OccurrenceCount = 3;
			var changed = (AppointmentItem)creator.CreatePatternException(pattern, 1, AppointmentType.ChangedOccurrence);
			changed.Start = changed.Start.AddHours(2);
			var deleted = (AppointmentItem)creator.CreatePatternException(pattern, 2, AppointmentType.DeletedOccurrence);
			var unsupported = new AppointmentItem(AppointmentType.Exception);
			var manager = new UnboundModeImportManager();
			foreach(AppointmentItem apt in new[] { changed, pattern, deleted, unsupported })
				manager.AddAppointment(apt);
			Assert.Equal(new[] { changed, pattern, deleted }, manager.Appointments);
			Assert.True(unsupported.IsDisposed);
			Assert.Equal(pattern.RecurrenceInfoId, changed.RecurrenceInfoId);
			Assert.Same(changed, pattern.GetOccurrence(1));
			Assert.Equal(Nine.AddDays(1).AddHours(2), pattern.GetOccurrence(1).Start);
			Assert.Null(pattern.GetOccurrence(2));
			Assert.Equal(new Appointment[] { changed, deleted }, ((Appointment)pattern).GetExceptions().OrderBy(x => x.RecurrenceIndex));
		}

		/// <summary>
		/// Label ids run 1 to 3, so LabelId 3 is written as the Travel category line.
		/// </summary>
		[Fact]
		public void ExportedCategoryIsTheLabelTheAppointmentNames() {
			var exporter = new LabelExporter { Labels = new[] { "Work", "Home", "Travel" }.Select((caption, i) => new Label { Id = i + 1, Caption = caption }).ToArray() };
			exporter.Appointments.Add(new AppointmentItem { Start = Nine, LabelId = 3 });
			var stream = new MemoryStream();
			exporter.Export(stream);
			Assert.Contains("CATEGORIES:Travel\r\n", Encoding.UTF8.GetString(stream.ToArray()));
		}

		/// <summary>
		/// Four weekly occurrences go out with index 1 renamed and moved two hours and index 2
		/// deleted. The importer reads back the pattern and its two exceptions with the exporter's
		/// foreign id; occurrence 1 starts at 11:00 a week later, occurrence 3 three weeks after
		/// 9:00. The folder holds the series as one item, and removing it leaves the imported
		/// appointments intact.
		/// </summary>
		[Fact]
		public void SeriesGoesThroughTheMailFolderWithItsExceptions() {
			var pattern = new AppointmentItem(AppointmentType.Pattern) { Subject = "Weekly", Start = Nine, Duration = TimeSpan.FromHours(1) };
			pattern.RecurrenceInfo.Type = RecurrenceType.Weekly;
			pattern.RecurrenceInfo.Range = RecurrenceRange.OccurrenceCount;
			pattern.RecurrenceInfo.OccurrenceCount = 4;
			AppointmentItem changed = pattern.GetOccurrence(1);
			changed.Subject = "Moved";
			changed.Start = changed.Start.AddHours(2);
			changed.Type = AppointmentType.ChangedOccurrence;
			pattern.GetOccurrence(2).Type = AppointmentType.DeletedOccurrence;
			var exporter = new Exporter();
			exporter.Appointments.Add(pattern);
			exporter.Synchronize();
			var importer = new Importer();
			importer.Synchronize();
			importer.CalendarFolder.Remove(importer.CalendarFolder.Items.Single());
			var series = (AppointmentItem)importer.Appointments[0];
			Assert.Equal(3, importer.Appointments.Count);
			Assert.Equal(new object[] { "Weekly", RecurrenceType.Weekly, 4 }, new object[] { series.Subject, series.RecurrenceInfo.Type, series.RecurrenceInfo.OccurrenceCount });
			Assert.Equal(pattern.CustomFields[exporter.ForeignIdFieldName], series.CustomFields[importer.ForeignIdFieldName]);
			Assert.Equal(new object[] { "Moved", Nine.AddDays(7).AddHours(2) }, new object[] { series.GetOccurrence(1).Subject, series.GetOccurrence(1).Start });
			Assert.Null(series.GetOccurrence(2));
			Assert.Equal(Nine.AddDays(21), series.GetOccurrence(3).Start);
		}
	}
}
