/*
 * Combo box that lists time zones by display name, filled with the system's zones until a custom
 * list is set.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;

namespace DevExpress.Xpf.Scheduling.Editors {
	public class TimeZoneEdit : ComboBox, IBaseEdit {
		ReadOnlyCollection<TimeZoneInfo> timeZoneInfos;
		public TimeZoneEdit() {
			DisplayMemberPath = "DisplayName";
			ItemsSource = TimeZoneInfo.GetSystemTimeZones();
		}
		public ReadOnlyCollection<TimeZoneInfo> TimeZoneInfos {
			get { return timeZoneInfos; }
			internal set {
				timeZoneInfos = value;
				object selected = SelectedItem;
				// The selection is saved and set again after the swap, so a zone that is in both
				// lists stays selected; null falls back to the system list.
				ItemsSource = value ?? TimeZoneInfo.GetSystemTimeZones();
				SelectedItem = selected;
			}
		}
	}
}
