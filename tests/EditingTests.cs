/*
 * Checks pointer-to-time mapping, the resource a dragged appointment lands on, overlap on shared
 * resources, and how occurrences and their copies join a recurring series. Series builds a daily
 * pattern at 9:00 lasting one hour on resource 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;
using Xunit;

namespace DevExpress.Xpf.Scheduling.Tests {
	// Drag and resize view models, their contexts and the conflict refusal hold the WPF scheduler control
	// or WPF types and do not load under Mono; these tests go through the parts they are built on.
	public class EditingTests {
		static readonly DateTime Nine = new DateTime(2024, 1, 1, 9, 0, 0);
		static AppointmentItem Item(DateTime start, double hours, object resourceId) {
			var result = new AppointmentItem { Start = start, Duration = TimeSpan.FromHours(hours) };
			result.ResourceId = resourceId;
			return result;
		}
		static AppointmentItem Series(int count) {
			var pattern = new AppointmentItem(AppointmentType.Pattern) { Start = Nine, Duration = TimeSpan.FromHours(1), ResourceId = 1 };
			pattern.RecurrenceInfo = new RecurrenceInfo { Type = RecurrenceType.Daily, Start = Nine, Range = RecurrenceRange.OccurrenceCount, OccurrenceCount = count };
			return pattern;
		}

		/// <summary>
		/// Positions map onto the cell's span even outside it: Y 75 of 300 is 15 minutes, X 150 of
		/// 200 of a day is 18 hours, Y -150 gives 30 minutes before the cell, and two widths past
		/// the last day gives null.
		/// </summary>
		[Fact]
		public void PointerPositionInCellGivesTime() {
			Assert.Equal(Nine.AddMinutes(15), DragResizeLayoutTimeCalculator.TryVerticalCreate(Nine, TimeSpan.FromHours(1), new Point(500, 75), new Size(10, 300)));
			Assert.Equal(Nine.Date.AddHours(18), DragResizeLayoutTimeCalculator.TryHorizontalCreate(Nine.Date, TimeSpan.FromDays(1), new Point(150, 0), new Size(200, 10)));
			Assert.Equal(Nine.AddMinutes(-30), DragResizeLayoutTimeCalculator.TryVerticalCreate(Nine, TimeSpan.FromHours(1), new Point(0, -150), new Size(10, 300)));
			Assert.Null(DragResizeLayoutTimeCalculator.TryHorizontalCreate(DateTime.MaxValue.Date, TimeSpan.FromDays(1), new Point(400, 0), new Size(200, 10)));
		}

		/// <summary>
		/// The distance calculator keeps each resource's offset from the primary: moving the
		/// primary from 1 to 2 moves 0 to 1 but leaves 3, the last visible, at 3; moving it from 1
		/// to 0 leaves 0 at 0; no visible resources give the empty resource.
		/// </summary>
		[Fact]
		public void DraggedResourcesFollowThePrimary() {
			var resources = Enumerable.Range(0, 4).Select(i => new ResourceItem { Id = i }).ToList();
			Assert.Same(ResourceItemEmpty.Resource, DragViewModelResourceCalculatorFactory.GetCalculator(false, true).CreateResource());
			DragViewModelResourceCalculatorBase simple = DragViewModelResourceCalculatorFactory.GetCalculator(true, false);
			simple.Context.NewPrimaryResource = resources[2];
			Assert.Same(resources[2], simple.CreateResource());
			DragViewModelResourceCalculatorBase distance = DragViewModelResourceCalculatorFactory.GetCalculator(true, true);
			DragViewModelResourceCalculatorContext context = distance.Context;
			context.VisibleResources = resources;
			context.OldPrimaryResource = resources[1];
			context.NewPrimaryResource = resources[2];
			context.CurrentResource = resources[0];
			Assert.Same(resources[1], distance.CreateResource());
			context.CurrentResource = resources[3];
			Assert.Same(resources[3], distance.CreateResource());
			context.NewPrimaryResource = resources[0];
			context.CurrentResource = resources[0];
			Assert.Same(resources[0], distance.CreateResource());
			context.VisibleResources = new List<ResourceItem>();
			Assert.Same(ResourceItemEmpty.Resource, distance.CreateResource());
		}

		/// <summary>
		/// The copy moved to 9:45 runs to 10:45 and overlaps the original 9:00 item and the 9:30
		/// item on resource 1, not the one starting at 10:45 nor the one on resource 2; the
		/// original checked against itself leaves itself out. 10:00 to 10:30 overlaps the resource
		/// 2 item, 10:30 to 11:00 only touches its end.
		/// </summary>
		[Fact]
		public void ConflictsAreOverlapsOnASharedResource() {
			AppointmentItem moved = Item(Nine, 1, 1);
			AppointmentItem overlapping = Item(Nine.AddMinutes(30), 1, 1);
			AppointmentItem otherRoom = Item(Nine.AddMinutes(30), 1, 2);
			AppointmentItem touching = Item(Nine.AddMinutes(105), 1, 1);
			var calculator = new AppointmentItemConflictsCalculator(new List<AppointmentItem> { moved, overlapping, otherRoom, touching });
			AppointmentItem edited = moved.Copy();
			edited.Start = Nine.AddMinutes(45);
			Assert.Equal(new[] { moved, overlapping }, calculator.CalculateConflicts(edited, edited.Interval));
			Assert.Equal(new[] { overlapping }, calculator.CalculateConflicts(moved, moved.Interval));
			Assert.True(calculator.IsIntersecting(new TimeInterval(Nine.AddHours(1), Nine.AddHours(1.5)), new ResourceItem { Id = 2 }));
			Assert.False(calculator.IsIntersecting(new TimeInterval(Nine.AddHours(1.5), Nine.AddHours(2)), new ResourceItem { Id = 2 }));
			Assert.Throws<ArgumentException>(() => new AppointmentItemConflictsCalculator(null));
		}

		/// <summary>
		/// Index 1 is moved to 14:00 on day 1 and index 2 deleted, so 9:30 probes find a generated
		/// occurrence on days 0 and 3, nothing on days 1 and 2, and the changed item at 14:30 on
		/// day 1.
		/// </summary>
		[Fact]
		public void SeriesConflictsSkipDeletedAndMovedOccurrences() {
			AppointmentItem pattern = Series(4);
			AppointmentItem changed = pattern.GetOccurrence(1);
			changed.Type = AppointmentType.ChangedOccurrence;
			changed.Start = Nine.AddDays(1).AddHours(5);
			AppointmentItem deleted = pattern.GetOccurrence(2);
			deleted.Type = AppointmentType.DeletedOccurrence;
			var calculator = new AppointmentItemConflictsCalculator(new List<AppointmentItem> { pattern, changed, deleted });
			Func<int, double, List<AppointmentItem>> conflicts = (day, hour) => {
				AppointmentItem probe = Item(Nine.Date.AddDays(day).AddHours(hour), 1, 1);
				return calculator.CalculateConflicts(probe, probe.Interval);
			};
			AppointmentItem occurrence = Assert.Single(conflicts(0, 9.5));
			Assert.Equal(AppointmentType.Occurrence, occurrence.Type);
			Assert.Same(pattern, occurrence.RecurrencePattern);
			Assert.Empty(conflicts(1, 9.5));
			Assert.Same(changed, Assert.Single(conflicts(1, 14.5)));
			Assert.Empty(conflicts(2, 9.5));
			Assert.Equal(3, Assert.Single(conflicts(3, 9.5)).RecurrenceIndex);
		}

		/// <summary>
		/// Editing a copy of an occurrence leaves the series unchanged, though the copy keeps its
		/// pattern and index; changing the occurrence's own type makes it the series' entry for
		/// index 1, and deleting it keeps it as the only exception. Indexes outside 0 to 2, or
		/// asking an occurrence, give null.
		/// </summary>
		[Fact]
		public void EditedOccurrenceJoinsItsSeriesOnlyWhenApplied() {
			AppointmentItem pattern = Series(3);
			AppointmentItem occurrence = pattern.GetOccurrence(1);
			AppointmentItem preview = occurrence.Copy();
			preview.Type = AppointmentType.ChangedOccurrence;
			preview.Start = Nine.AddDays(1).AddHours(2);
			Assert.Empty(((Appointment)pattern).GetExceptions());
			Assert.Equal(Nine.AddDays(1), pattern.GetOccurrence(1).Start);
			Assert.Same(pattern, preview.RecurrencePattern);
			Assert.Equal(1, preview.RecurrenceIndex);
			occurrence.Type = AppointmentType.ChangedOccurrence;
			occurrence.Start = preview.Start;
			Assert.Same(occurrence, pattern.GetOccurrence(1));
			occurrence.Type = AppointmentType.DeletedOccurrence;
			Assert.Null(pattern.GetOccurrence(1));
			Assert.Same(occurrence, Assert.Single(((Appointment)pattern).GetExceptions()));
			Assert.Null(pattern.GetOccurrence(3));
			Assert.Null(pattern.GetOccurrence(-1));
			Assert.Null(occurrence.GetOccurrence(0));
			Assert.Throws<ArgumentException>(() => occurrence.End = occurrence.Start.AddMinutes(-1));
		}
	}
}
