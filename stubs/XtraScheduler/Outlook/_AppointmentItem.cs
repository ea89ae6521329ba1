// Stand-in for the mail client's appointment item: one item of the in-memory calendar folder, with the rule and exceptions of a series.
using System;
using System.Collections.Generic;

namespace DevExpress.XtraScheduler.Outlook.Interop {
	public class _AppointmentItem {
		RecurrencePattern recurrencePattern;
		internal _AppointmentItem(string entryId) {
			EntryID = entryId;
			Subject = string.Empty;
			Location = string.Empty;
			Body = string.Empty;
		}
		public string EntryID { get; private set; }
		public string Subject { get; set; }
		public DateTime Start { get; set; }
		public DateTime End { get; set; }
		public string Location { get; set; }
		public string Body { get; set; }
		public bool AllDayEvent { get; set; }
		public bool IsRecurring { get { return recurrencePattern != null; } }
		public RecurrencePattern GetRecurrencePattern() {
			if(recurrencePattern == null)
				recurrencePattern = new RecurrencePattern();
			return recurrencePattern;
		}
		public void ClearRecurrencePattern() {
			recurrencePattern = null;
		}
	}
	// The rule is kept in the scheduling core's terms; an exception is known by the original start of its occurrence.
	public class RecurrencePattern : RecurrenceInfo {
		readonly List<RecurrenceException> exceptions = new List<RecurrenceException>();
		public List<RecurrenceException> Exceptions { get { return exceptions; } }
	}
	public class RecurrenceException {
		public RecurrenceException(DateTime originalDate, _AppointmentItem appointmentItem) {
			OriginalDate = originalDate;
			AppointmentItem = appointmentItem;
		}
		public DateTime OriginalDate { get; private set; }
		// A deleted occurrence has no item.
		public _AppointmentItem AppointmentItem { get; private set; }
	}
}
