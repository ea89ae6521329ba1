/*
 * Wraps a Reminder, exposing it and passing its time before start straight through to it;
 * instances come only from the internal Create method.
 */
using System;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling {
	public class ReminderItem {
		readonly Reminder reminder;
		ReminderItem(Reminder reminder) {
			this.reminder = reminder;
		}
		internal static ReminderItem Create(Reminder reminder) {
			return new ReminderItem(reminder);
		}
		public Reminder Reminder { get { return reminder; } }
		public TimeSpan TimeBeforeStart { get { return reminder.TimeBeforeStart; } set { reminder.TimeBeforeStart = value; } }
	}
}
