/*
 * Exercises TriggeredReminder.CheckReminders, which takes a shared ObservableCollection of alerts,
 * the appointments and a current time, and the tests then assert what that collection holds.
 * Helpers build an appointment's reminder and a daily series with a fixed occurrence count, and
 * remove alerts that are no longer due. Each test drives one reminder through a sequence of times,
 * snoozes and dismissals, so the order of calls matters: each check sees only the state left by
 * the snooze or dismissal before it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.XtraScheduler;
using Xunit;

namespace DevExpress.Xpf.Scheduling.Tests {
	// The reminders controller holds the WPF scheduler control; these tests check reminders with a
	// given time and drop the ones no longer due, as the controller does when a reminder changes.
	public class RemindersTests {
		// A dismissed series steps to occurrences still to come, so these series lie ahead.
		static readonly DateTime Nine = new DateTime(2100, 1, 1, 9, 0, 0);
		/// <summary>
		/// Sets the lead time and adds the reminder through the interface's reminder list, then
		/// returns the same object so the test can later snooze or dismiss it.
		/// </summary>
		static Reminder AddReminder(AppointmentItem apt, int minutesBefore) {
			var reminder = new Reminder(apt) { TimeBeforeStart = TimeSpan.FromMinutes(minutesBefore) };
			((IAppointmentReminders)apt).Reminders.Add(reminder);
			return reminder;
		}
		/// <summary>
		/// Builds a one-hour pattern whose daily recurrence ends after count occurrences; for count
		/// 3 and start Nine, the occurrences begin at 9:00 on three consecutive days.
		/// </summary>
		static AppointmentItem Series(int count, DateTime start) {
			var pattern = new AppointmentItem(AppointmentType.Pattern) { Start = start, Duration = TimeSpan.FromHours(1) };
			pattern.RecurrenceInfo = new RecurrenceInfo { Type = RecurrenceType.Daily, Start = start, Range = RecurrenceRange.OccurrenceCount, OccurrenceCount = count };
			return pattern;
		}
		/// <summary>
		/// ToList copies the items that are not due before any removal, because removing from the
		/// collection while the live Where query enumerates it would throw.
		/// </summary>
		static void DropNotDue(ObservableCollection<TriggeredReminder> triggered, DateTime now) {
			foreach(TriggeredReminder item in triggered.Where(x => !x.IsDue(now)).ToList())
				triggered.Remove(item);
		}

		[Fact]
		public void DueRemindersAreTriggeredSnoozedAndDismissed() {
			var meeting = new AppointmentItem { Start = Nine, Duration = TimeSpan.FromHours(1) };
			var later = new AppointmentItem { Start = Nine.AddHours(3) };
			var deleted = new AppointmentItem(AppointmentType.DeletedOccurrence) { Start = Nine };
			Reminder reminder = AddReminder(meeting, 15);
			AddReminder(later, 15);
			AddReminder(deleted, 15);
			var appointments = new[] { meeting, later, deleted };
			var triggered = new ObservableCollection<TriggeredReminder>();
			// At 8:40 the 15-minute reminder of the 9:00 meeting is not due until 8:45, so nothing
			// triggers.
			TriggeredReminder.CheckReminders(triggered, appointments, Nine.AddMinutes(-20));
			Assert.Empty(triggered);
			// At 8:50 the meeting's reminder is due and the 12:00 appointment's is not, while the
			// deleted occurrence gives no alert even though its time has passed.
			TriggeredReminder.CheckReminders(triggered, appointments, Nine.AddMinutes(-10));
			TriggeredReminder alert = Assert.Single(triggered);
			Assert.Same(meeting, alert.Appointment);
			// A repeated check while the alert is still listed adds no duplicate, and the same
			// object stays the only entry.
			TriggeredReminder.CheckReminders(triggered, appointments, Nine.AddMinutes(-9));
			Assert.Same(alert, Assert.Single(triggered));

			// A negative span snoozes to five minutes before start, 8:55, so at 8:51 the listed
			// alert is no longer due and is dropped.
			reminder.Snooze(TimeSpan.FromMinutes(-5));
			DropNotDue(triggered, Nine.AddMinutes(-9));
			Assert.Empty(triggered);
			// Once 8:55 is reached, the same Reminder object triggers again.
			TriggeredReminder.CheckReminders(triggered, appointments, Nine.AddMinutes(-5));
			Assert.Same(reminder, Assert.Single(triggered).Reminder);

			var changes = new List<string>();
			meeting.PropertyChanged += (s, e) => changes.Add(e.PropertyName);
			// Dismissing a single appointment's reminder removes it and raises a Reminders change,
			// so even a check at 10:00 finds nothing.
			reminder.Dismiss();
			Assert.Empty(meeting.Reminders);
			Assert.Contains("Reminders", changes);
			DropNotDue(triggered, Nine);
			Assert.Empty(triggered);
			TriggeredReminder.CheckReminders(triggered, appointments, Nine.AddHours(1));
			Assert.Empty(triggered);
		}

		[Fact]
		public void SeriesReminderAlertsEachOccurrence() {
			AppointmentItem pattern = Series(3, Nine);
			Reminder reminder = AddReminder(pattern, 15);
			var triggered = new ObservableCollection<TriggeredReminder>();
			// For a pattern, the alert carries an occurrence rather than the pattern, here the
			// first one at 9:00.
			TriggeredReminder.CheckReminders(triggered, new[] { pattern }, Nine.AddMinutes(-10));
			AppointmentItem first = Assert.Single(triggered).Appointment;
			Assert.Equal(AppointmentType.Occurrence, first.Type);
			Assert.Equal(Nine, first.Start);
			// Dismissing a series reminder keeps the same reminder on the pattern and moves its
			// alert to the next occurrence, at 8:45 on day two.
			reminder.Dismiss();
			Assert.Same(reminder, pattern.Reminder.Reminder);
			Assert.Equal(Nine.AddDays(1).AddMinutes(-15), reminder.AlertTime);
			DropNotDue(triggered, Nine);
			Assert.Empty(triggered);
			// At 8:50 on day two, the alert is for the second occurrence.
			TriggeredReminder.CheckReminders(triggered, new[] { pattern }, Nine.AddDays(1).AddMinutes(-10));
			Assert.Equal(Nine.AddDays(1), Assert.Single(triggered).Appointment.Start);
			// Snoozing moves the alert to 8:55 on day two, so the alert is dropped as not due at
			// 8:50, and the check at 8:55 brings back one alert for the same occurrence.
			reminder.Snooze(TimeSpan.FromMinutes(-5));
			Assert.Equal(Nine.AddDays(1).AddMinutes(-5), reminder.AlertTime);
			DropNotDue(triggered, Nine.AddDays(1).AddMinutes(-10));
			TriggeredReminder.CheckReminders(triggered, new[] { pattern }, Nine.AddDays(1).AddMinutes(-5));
			Assert.Equal(Nine.AddDays(1), Assert.Single(triggered).Appointment.Start);
		}

		[Fact]
		public void DismissedSeriesAlertsNextForTheFirstOccurrenceToCome() {
			// Reads the real clock: twenty daily occurrences from ten days ago put one occurrence
			// an hour from now. Dismissal skips every past occurrence and sets the alert ten
			// minutes before that one.
			DateTime inAnHour = DateTime.Now.AddHours(1);
			AppointmentItem pattern = Series(20, inAnHour.AddDays(-10));
			Reminder reminder = AddReminder(pattern, 10);
			reminder.Dismiss();
			Assert.Equal(inAnHour.AddMinutes(-10), reminder.AlertTime);
		}

		[Fact]
		public void SeriesReminderSkipsDeletedAndMovedOccurrences() {
			AppointmentItem pattern = Series(4, Nine);
			Reminder reminder = AddReminder(pattern, 15);
			// The day-two occurrence is deleted, and the day-three occurrence is moved three hours
			// later and passed to the check as its own appointment.
			pattern.GetOccurrence(1).Type = AppointmentType.DeletedOccurrence;
			AppointmentItem moved = pattern.GetOccurrence(2);
			moved.Type = AppointmentType.ChangedOccurrence;
			moved.Start = moved.Start.AddHours(3);
			reminder.Dismiss();
			var triggered = new ObservableCollection<TriggeredReminder>();
			var appointments = new[] { pattern, moved };
			// At 8:50 on day three, the moved occurrence's old slot, nothing triggers.
			TriggeredReminder.CheckReminders(triggered, appointments, Nine.AddDays(2).AddMinutes(-10));
			Assert.Empty(triggered);
			// At 11:50, ten minutes before the moved start, the alert carries the moved
			// appointment object itself.
			TriggeredReminder.CheckReminders(triggered, appointments, Nine.AddDays(2).AddHours(3).AddMinutes(-10));
			Assert.Same(moved, Assert.Single(triggered).Appointment);
		}

		[Fact]
		public void MovedAppointmentIsRemindedAtItsNewTime() {
			var meeting = new AppointmentItem { Start = Nine };
			AddReminder(meeting, 15);
			// Moving Start after the reminder is added shifts the alert: nothing at 8:50, and one
			// alert at 13:50.
			meeting.Start = Nine.AddHours(5);
			var triggered = new ObservableCollection<TriggeredReminder>();
			TriggeredReminder.CheckReminders(triggered, new[] { meeting }, Nine.AddMinutes(-10));
			Assert.Empty(triggered);
			TriggeredReminder.CheckReminders(triggered, new[] { meeting }, Nine.AddHours(5).AddMinutes(-10));
			Assert.Single(triggered);
		}

		[Fact]
		public void TimeBeforeStartIsShownInWholeUnits() {
			var meeting = new AppointmentItem { Start = Nine };
			AddReminder(meeting, 120);
			var triggered = new ObservableCollection<TriggeredReminder>();
			// A 120-minute reminder is due from 7:00, so a check at 7:20 triggers it.
			TriggeredReminder.CheckReminders(triggered, new[] { meeting }, Nine.AddMinutes(-100));
			TriggeredReminder alert = triggered[0];
			var changes = new List<string>();
			alert.PropertyChanged += (s, e) => changes.Add(e.PropertyName);
			alert.UpdateTimeBeforeAppointmentStart(Nine.AddMinutes(-100));
			Assert.Equal("1 hour", alert.TimeBeforeAppointmentStart);
			alert.UpdateTimeBeforeAppointmentStart(Nine.AddMinutes(-70));
			// The text is cut to whole units, so 100 and 70 minutes both show 1 hour, and the
			// unchanged text raises no second change.
			Assert.Single(changes);
			alert.UpdateTimeBeforeAppointmentStart(Nine.AddMinutes(-10));
			Assert.Equal("10 minutes", alert.TimeBeforeAppointmentStart);
			alert.UpdateTimeBeforeAppointmentStart(Nine.AddSeconds(-30));
			Assert.Equal("Now", alert.TimeBeforeAppointmentStart);
			// Four distinct texts were set (1 hour, 10 minutes, Now, 2 days overdue), giving four
			// changes.
			alert.UpdateTimeBeforeAppointmentStart(Nine.AddDays(2).AddHours(5));
			Assert.Equal("2 days overdue", alert.TimeBeforeAppointmentStart);
			Assert.Equal(4, changes.Count);
		}
	}
}
