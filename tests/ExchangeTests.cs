using System;
using System.Linq;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;
using Xunit;

namespace DevExpress.Xpf.Scheduling.Tests {
	// The iCalendar and Outlook importers and exporters hold the WPF scheduler control and do not load
	// under Mono; this test goes through the iCalendar import's exception creator and unbound buffer.
	public class ExchangeTests {
		static readonly DateTime Nine = new DateTime(2024, 1, 1, 9, 0, 0);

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
	}
}
