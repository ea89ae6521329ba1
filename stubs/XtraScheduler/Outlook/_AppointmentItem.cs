// Stand-in for the mail client's appointment item: one item of the in-memory calendar folder.
using System;

namespace DevExpress.XtraScheduler.Outlook.Interop {
	public class _AppointmentItem {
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
	}
}
