using System;
using System.IO;
using System.Linq;
using System.Text;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.iCalendar;
using Xunit;

namespace DevExpress.Xpf.Scheduling.Tests {
	// The iCalendar and Outlook importers and exporters hold the WPF scheduler control and do not load
	// under Mono; these tests go through the iCalendar import's exception creator and unbound buffer,
	// and through the core's iCalendar exporter over a plain appointment list.
	public class ExchangeTests {
		static readonly DateTime Nine = new DateTime(2024, 1, 1, 9, 0, 0);
		class Label : IAppointmentLabel {
			public object Id { get; set; }
			public string Caption { get; set; }
			public int ColorValue { get; set; }
			public string NamedColorValue { get; set; }
		}
		class LabelExporter : iCalendarExporter {
			public Label[] Labels { get; set; }
			protected override int CalculateSourceObjectCount() { return Appointments.Count; }
			protected override AppointmentStatusType GetStatusTypeById(object statusId) { return AppointmentStatusType.Busy; }
			protected override IAppointmentLabel GetLabelById(object labelId) { return Labels.FirstOrDefault(x => Equals(x.Id, labelId)); }
		}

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

		[Fact]
		public void ExportedCategoryIsTheLabelTheAppointmentNames() {
			var exporter = new LabelExporter { Labels = new[] { "Work", "Home", "Travel" }.Select((caption, i) => new Label { Id = i + 1, Caption = caption }).ToArray() };
			exporter.Appointments.Add(new AppointmentItem { Start = Nine, LabelId = 3 });
			var stream = new MemoryStream();
			exporter.Export(stream);
			Assert.Contains("CATEGORIES:Travel\r\n", Encoding.UTF8.GetString(stream.ToArray()));
		}
	}
}
