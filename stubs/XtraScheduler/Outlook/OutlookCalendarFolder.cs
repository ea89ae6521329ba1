// Stand-in for the mail client's calendar: an in-memory folder of appointment items, each with its own entry id.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DevExpress.XtraScheduler.Outlook.Interop;

namespace DevExpress.XtraScheduler.Outlook.Native {
	public class OutlookCalendarFolder {
		public static readonly OutlookCalendarFolder Default = new OutlookCalendarFolder();
		readonly List<_AppointmentItem> items = new List<_AppointmentItem>();
		public ReadOnlyCollection<_AppointmentItem> Items { get { return items.AsReadOnly(); } }
		public _AppointmentItem Add() {
			_AppointmentItem item = new _AppointmentItem(Guid.NewGuid().ToString("N").ToUpperInvariant());
			items.Add(item);
			return item;
		}
		public bool Remove(_AppointmentItem item) {
			return items.Remove(item);
		}
	}
}
