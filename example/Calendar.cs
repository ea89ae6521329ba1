/*
 * Sample data for the example: two rooms and three meetings, each meeting naming its room by
 * RoomId. Calendar exposes both lists as observable collections, so views bound to them see items
 * being added or removed.
 */
using System;
using System.Collections.ObjectModel;

namespace Example {
	public class Room {
		public int Id { get; set; }
		public string Name { get; set; }
	}
	public class Meeting {
		public int Id { get; set; }
		public string Subject { get; set; }
		public DateTime Start { get; set; }
		public DateTime End { get; set; }
		public int RoomId { get; set; }
	}
	public class Calendar {
		public ObservableCollection<Room> Rooms { get; } = new ObservableCollection<Room> {
			new Room { Id = 1, Name = "Small room" },
			new Room { Id = 2, Name = "Large room" }
		};
		/// <summary>
		/// Meeting times are relative to today. For example, Review runs from 11:00 to 12:30 today,
		/// and Training runs from 14:00 to 16:00 tomorrow.
		/// </summary>
		public ObservableCollection<Meeting> Meetings { get; } = new ObservableCollection<Meeting> {
			new Meeting { Id = 1, Subject = "Planning", Start = DateTime.Today.AddHours(9), End = DateTime.Today.AddHours(10), RoomId = 1 },
			new Meeting { Id = 2, Subject = "Review", Start = DateTime.Today.AddHours(11), End = DateTime.Today.AddHours(12.5), RoomId = 2 },
			new Meeting { Id = 3, Subject = "Training", Start = DateTime.Today.AddDays(1).AddHours(14), End = DateTime.Today.AddDays(1).AddHours(16), RoomId = 1 }
		};
	}
}
