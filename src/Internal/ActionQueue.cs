/*
 * Defers scheduler update work onto the dispatcher. Actions and their arguments are wrapped in
 * storage objects that compare by delegate and time their own runs. ActionQueue keeps these
 * objects in a linked list, which one Background-priority dispatcher operation drains. Queuing a
 * delegate that is already queued moves it to the end, and ApplyChangesCore requests merge their
 * flags into one entry. EnqueueOrRunChangeActions runs work at once or queues it, based on the
 * idle gap and the average measured action time. Immediate and Batch force one mode or the other
 * while a callback runs.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Threading;
namespace DevExpress.Xpf.Scheduling.Internal {
	/// <summary>
	/// Holds a delegate with zero, one or two arguments, so that entries of every arity share one
	/// list, compare by delegate and run the same way.
	/// </summary>
	internal abstract class ActionStorage {
		protected abstract System.Delegate ActionDelegate { get; }
		public static ActionStorage Store(System.Action action) {
			return new VoidActionStorage(action);
		}
		public static ActionStorage Store<T>(System.Action<T> action, T arg) {
			return new Arg1ActionStorage<T>(action, arg);
		}
		public static ActionStorage Store<T1, T2>(System.Action<T1, T2> action, T1 arg1, T2 arg2) {
			return new Arg2ActionStorage<T1, T2>(action, arg1, arg2);
		}
		/// <summary>
		/// Equality uses Delegate.Equals on the delegate only and ignores the stored arguments. Two
		/// entries for the same method and target therefore match even when their arguments differ.
		/// </summary>
		public virtual bool ActionEquals(System.Delegate action) {
			return ActionDelegate.Equals(action);
		}
		public virtual bool ActionEquals(ActionStorage storage) {
			return ActionDelegate.Equals(storage.ActionDelegate);
		}
		/// <summary>
		/// Returns the run's wall-clock time in milliseconds, which ActionQueue adds to its running
		/// totals.
		/// </summary>
		public double RunAction() {
			Stopwatch sw = new Stopwatch();
			sw.Start();
			RunActionCore();
			sw.Stop();
			return sw.Elapsed.TotalMilliseconds;
		}
		protected abstract void RunActionCore();
	}
	internal class VoidActionStorage : ActionStorage {
		System.Action action;
		public VoidActionStorage(System.Action action) {
			this.action = action;
		}
		protected override System.Delegate ActionDelegate {
			get { return action; }
		}
		protected override void RunActionCore() {
			action();
		}
	}
	internal class Arg1ActionStorage<T> : ActionStorage {
		System.Action<T> action;
		public Arg1ActionStorage(System.Action<T> action, T arg) {
			this.action = action;
			Arg = arg;
		}
		public T Arg { get; set; }
		protected override System.Delegate ActionDelegate {
			get { return action; }
		}
		protected override void RunActionCore() {
			action(Arg);
		}
	}
	internal class Arg2ActionStorage<T1, T2> : ActionStorage {
		System.Action<T1, T2> action;
		public Arg2ActionStorage(System.Action<T1, T2> action, T1 arg1, T2 arg2) {
			this.action = action;
			Arg1 = arg1;
			Arg2 = arg2;
		}
		public T1 Arg1 { get; set; }
		public T2 Arg2 { get; set; }
		protected override System.Delegate ActionDelegate {
			get { return action; }
		}
		protected override void RunActionCore() {
			action(Arg1, Arg2);
		}
	}
	internal class ActionQueue {
		LinkedList<ActionStorage> actionQueue = new LinkedList<ActionStorage>();
		SchedulerControl scheduler;
		DispatcherOperation operation;
		/// <summary>
		/// forceQueueMode starts true, so EnqueueOrRunChangeActions queues everything until the
		/// scheduler is initialized. The constructor clears the flag at once, or in a
		/// Render-priority dispatcher callback.
		/// </summary>
		bool forceQueueMode = true;
		bool forceImmediateMode;
		/// <summary>
		/// The idle stopwatch is not started here, so its Elapsed is zero on the first
		/// EnqueueOrRunChangeActions call. Because 0 is below the 200 ms default average, that
		/// first request is queued.
		/// </summary>
		Stopwatch swIdleTime = new Stopwatch();
		double totalActionTime;
		int totalActionNumber;
		public ActionQueue(SchedulerControl scheduler) {
			this.scheduler = scheduler;
			if(this.scheduler.IsInitialized) forceQueueMode = false;
			else this.scheduler.Dispatcher.BeginInvoke(new System.Action(() => forceQueueMode = false), DispatcherPriority.Render);
		}
		int Count { get { return actionQueue.Count; } }
		double AvgActionTime {
			get {
				// With no measured runs the average is taken as 200 ms. For example, three runs
				// totalling 30 ms give 10 ms.
				if(totalActionNumber == 0) return 200;
				return totalActionTime / totalActionNumber;
			}
		}
		/// <summary>
		/// The queued entry with the same delegate is dropped first. The action then runs once, at
		/// the position of its latest request and with the latest arguments.
		/// </summary>
		public void EnqueueAction(System.Action updateAction) {
			RemovePreviousAction(updateAction);
			actionQueue.AddLast(ActionStorage.Store(updateAction));
			PrepareDeferredActions();
		}
		public void EnqueueAction<T>(System.Action<T> updateAction, T arg) {
			RemovePreviousAction(updateAction);
			actionQueue.AddLast(ActionStorage.Store(updateAction, arg));
			PrepareDeferredActions();
		}
		public void EnqueueAction<T1, T2>(System.Action<T1, T2> updateAction, T1 arg1, T2 arg2) {
			RemovePreviousAction(updateAction);
			actionQueue.AddLast(ActionStorage.Store(updateAction, arg1, arg2));
			PrepareDeferredActions();
		}
		public void EnqueueChangeActions(SchedulerChangeType changeType) {
			var changeActions = ChangeActionsCalculatorNew.CalculateActions(changeType);
			EnqueueChangeActions(changeType, changeActions);
		}
		public void EnqueueChangeActions(SchedulerChangeActions changeActions) {
			EnqueueChangeActions(SchedulerChangeType.None, changeActions);
		}
		/// <summary>
		/// If an ApplyChangesCore entry is already queued, its flags are ORed with the new ones and
		/// the old entry is removed. One combined entry then goes to the end; for example, queued A
		/// plus new B becomes a single A|B entry.
		/// </summary>
		public void EnqueueChangeActions(SchedulerChangeType changeType, SchedulerChangeActions changeActions) {
			var actionObj = ActionStorage.Store<SchedulerChangeActions>(scheduler.ApplyChangesCore, changeActions);
			var existingActionObj = actionQueue.FirstOrDefault(a => a.ActionEquals(actionObj));
			var existingStorage = existingActionObj as Arg1ActionStorage<SchedulerChangeActions>;
			if(existingStorage != null) {
				var newChangeActions = changeActions | existingStorage.Arg;
				actionObj = ActionStorage.Store<SchedulerChangeActions>(scheduler.ApplyChangesCore, newChangeActions);
				actionQueue.Remove(existingStorage);
			}
			actionQueue.AddLast(actionObj);
			PrepareDeferredActions();
		}
		public void EnqueueOrRunChangeActions(SchedulerChangeType changeType) {
			var changeActions = ChangeActionsCalculatorNew.CalculateActions(changeType);
			EnqueueOrRunChangeActions(changeType, changeActions);
		}
		public void EnqueueOrRunChangeActions(SchedulerChangeActions changeActions) {
			EnqueueOrRunChangeActions(SchedulerChangeType.None, changeActions);
		}
		/// <summary>
		/// The idle stopwatch restarts on every call, so elapsed is the gap since the previous
		/// request or queued run. Work runs directly only when the queue is empty, queue mode is
		/// off and the gap is at least the average action time. For example, with a 10 ms average,
		/// a call 5 ms after the last one is queued, while one 50 ms later runs at once.
		/// </summary>
		public void EnqueueOrRunChangeActions(SchedulerChangeType changeType, SchedulerChangeActions changeActions) {
			System.TimeSpan elapsedTime = swIdleTime.Elapsed;
			swIdleTime.Restart();
			if(forceImmediateMode) {
				scheduler.ApplyChangesCore(changeActions);
				return;
			}
			if(Count != 0 || forceQueueMode || elapsedTime.TotalMilliseconds < AvgActionTime) {
				EnqueueChangeActions(changeType, changeActions);
				return;
			}
			scheduler.ApplyChangesCore(changeActions);
		}
		/// <summary>
		/// Cancels any pending dispatcher drain, then runs every queued entry synchronously on the
		/// calling thread.
		/// </summary>
		public void ForceRunAllQueuedActions() {
			AbortOperation();
			if(Count == 0) return;
			RunQueuedActions();
		}
		/// <summary>
		/// Adds a no-op entry to an empty queue so that Count is nonzero and
		/// EnqueueOrRunChangeActions queues. This does not schedule a drain by itself; the no-op is
		/// removed when the queue is next drained.
		/// </summary>
		public void OpenQueue() {
			if(Count == 0)
				actionQueue.AddLast(ActionStorage.Store(() => { }));
		}
		/// <summary>
		/// Flushes queued work first so that earlier requests run before the action. Change
		/// requests made during the action then apply synchronously, and the flag is reset even if
		/// the action throws.
		/// </summary>
		public void Immediate(System.Action action) {
			ForceRunAllQueuedActions();
			try {
				forceImmediateMode = true;
				action();
			} finally {
				forceImmediateMode = false;
			}
		}
		/// <summary>
		/// Forces queuing while the action runs. The finally block clears the flag and flushes
		/// everything queued, including the OpenQueue placeholder, even when the action throws.
		/// </summary>
		public void Batch(System.Action action) {
			try {
				OpenQueue();
				forceQueueMode = true;
				action();
			} finally {
				forceQueueMode = false;
				ForceRunAllQueuedActions();
			}
		}
		void RemovePreviousAction(System.Delegate updateAction) {
			var existingAction = actionQueue.FirstOrDefault(a => a.ActionEquals(updateAction));
			if(existingAction != null)
				actionQueue.Remove(existingAction);
		}
		/// <summary>
		/// At most one Background-priority drain is pending; enqueues made while it is pending rely
		/// on that same drain.
		/// </summary>
		void PrepareDeferredActions() {
			if(operation != null)
				return;
			operation = scheduler.Dispatcher.BeginInvoke(new System.Action(RunQueuedActions), DispatcherPriority.Background);
		}
		void AbortOperation() {
			if(operation != null) {
				operation.Abort();
				operation = null;
			}
		}
		/// <summary>
		/// Each entry is removed before it runs, so an action that enqueues more work has that work
		/// run in this same loop. The idle stopwatch restarts before each run, and the run's time
		/// feeds the average.
		/// </summary>
		void RunQueuedActions() {
			while(actionQueue.Count != 0) {
				ActionStorage action = actionQueue.First.Value;
				actionQueue.RemoveFirst();
				swIdleTime.Restart();
				totalActionTime += action.RunAction();
				totalActionNumber++;
			}
			operation = null;
		}
	}
	/// <summary>
	/// True only when every bit of checkedItem is set in action. For example, A|B contains B, but A
	/// does not contain A|B, and every value contains zero.
	/// </summary>
	public static class SchedulerChangeActionsHelper {
		public static bool Contains(this SchedulerChangeActions action, SchedulerChangeActions checkedItem) {
			return (action & checkedItem) == checkedItem;
		}
	}
}
