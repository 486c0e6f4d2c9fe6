/*
 * Runs named callbacks at fixed intervals from one shared instance: ScheduleAction registers an
 * action with its own stopwatch, and each Tick call runs the actions whose stopwatch has reached
 * their interval. The action list is guarded by a reader-writer lock, which Tick takes for reading
 * and the scheduling methods take for writing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;

namespace Galtarix.CEBPM.CPUServer.Core.Execution
{
	public sealed class TimedTasksDispatcher : Singleton<TimedTasksDispatcher>, IDisposable
	{
		private bool _disposed = false;

		private readonly Logger _logger = Logger.GetAssemblyLogger<TimedTasksDispatcher>();

		private readonly List<ScheduledAction> _actions = new List<ScheduledAction>();
		private readonly ReaderWriterLockSlim _actionsLock = new ReaderWriterLockSlim();

		private TimedTasksDispatcher()
		{ }

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "OK here")]
		public void Tick()
		{
			using (var locker = new ReaderWriterLocker(this._actionsLock))
			{
				locker.EnterReadLock();

				foreach (var action in _actions)
				{
					// The interval is checked only when Tick runs, so an action fires late by up
					// to the gap between ticks, and a zero interval fires on every tick.
					if (action.Timer.Elapsed.TotalSeconds >= action.ActionInterval.TotalSeconds)
					{
						// Call the action
						try
						{
							this._logger.LogVerbose("Calling scheduled action '{0}'", action.Name);
							// The timer is restarted before the call, so the next interval counts
							// from the start of this run. Restarting through the struct copy still
							// works because Stopwatch is a reference type.
							action.Timer.Restart();
							action.ActionToCall();
						}
						catch (Exception e)
						{
							// A failing action is logged and the loop moves on to the remaining
							// actions. Its timer was already restarted, so the action runs again
							// after a full interval.
							this._logger.LogWarning("Timed action has thrown exception (skipped):\n{0}", e.ToString());
						}
					}
				}
			}
		}

		/// <summary>
		/// Names are not checked for uniqueness. The stopwatch starts here, so the first call comes
		/// one interval after scheduling.
		/// </summary>
		public void ScheduleAction(string actionName, Action scheduledAction, TimeSpan interval)
		{
			if (scheduledAction == null)
				throw new ArgumentNullException("scheduledAction");

			if (actionName == null)
				throw new ArgumentNullException("actionName");

			var scheduledActionObject = new ScheduledAction
			{
				ActionToCall = scheduledAction,
				ActionInterval = interval,
				Name = actionName,
				Timer = new Stopwatch()
			};
			scheduledActionObject.Timer.Start();

			using (var locker = new ReaderWriterLocker(this._actionsLock))
			{
				locker.EnterWriteLock();
				_actions.Add(scheduledActionObject);
			}

			this._logger.LogVerbose("Scheduled regular action '{0}' with interval in {1}", actionName, interval);
		}

		public void UnscheduleAction(string actionName)
		{
			if (actionName == null)
				throw new ArgumentNullException("actionName");

			using (var locker = new ReaderWriterLocker(this._actionsLock))
			{
				locker.EnterWriteLock();
				// Removes every entry with this name; an unknown name removes nothing and raises
				// no error.
				_actions.RemoveAll(sa => sa.Name == actionName);
			}

			this._logger.LogVerbose("Removed regular action '{0}'", actionName);
		}

		public void UnscheduleAllActions()
		{
			using (var locker = new ReaderWriterLocker(this._actionsLock))
			{
				locker.EnterWriteLock();
				_actions.Clear();
			}

			this._logger.LogVerbose("Removed all timed actions");
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			if (!this._disposed)
			{
				if (disposing)
				{
					this._actionsLock.Dispose();
				}
				this._disposed = true;
			}
		}

		private struct ScheduledAction
		{
			public Action ActionToCall;
			public Stopwatch Timer;
			public TimeSpan ActionInterval;
			public string Name;
		}
	}
}
