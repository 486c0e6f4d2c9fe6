using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using Galtarix.CEBPM.CPUServer.Core.Model;
using Galtarix.CEBPM.CPUServer.Common;
using ReaderWriterLocker = Galtarix.CEBPM.CPUServer.Common.Diagnostics.ReaderWriterLocker;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ProcessPools
{
  /// <summary>
  /// Holds the process pool base functionality.
  /// </summary>
  /// <typeparam name="T">
  /// This is the process information's service interface type
  /// </typeparam>
  /// <remarks>This is part of the Process Pool implementation for the CPU Server.</remarks>
  public abstract class ProcessPoolBase<T> : IDisposable where T : class
  {
    #region Constructors and finalizers

    /// <summary>
    /// Initializes a new instance of the ProcessPoolBase class
    /// </summary>
    /// <param name="maxProcessNumber">The maximum number of processes.</param>
    protected ProcessPoolBase(int maxProcessNumber)
    {
      // At least one process slot is required; zero or a negative number is rejected before any
      // state is set up.
      if (maxProcessNumber <= 0)
      {
        throw new ArgumentOutOfRangeException("maxProcessNumber");
      }

      this.TargetProcessNumber = maxProcessNumber;
      this.ProcessListLock = new ReaderWriterLockSlim();
      this.HostingProcesses = new Collection<ServiceProcess<T>>();
    }

    /// <summary>
    /// Disposes all the objects in the process pool.
    /// </summary>
    /// <param name="disposing">
    /// true when called through Dispose(), releasing the managed resources as well.
    /// </param>
    protected virtual void Dispose(bool disposing)
    {
      if (!this.Disposed)
      {
        if (disposing)
        {
          // Workers are quit before the lock is disposed, because quitting may still take the
          // process list lock.
          this.QuitAllProcesses();
          this.ProcessListLock.Dispose();
        }

        // The flag is set even when called with disposing false, so a later Dispose(true) does
        // nothing.
        this.Disposed = true;
      }
    }
    #endregion

    #region Events
    /// <summary>
    /// Fired if a new slot is available in the list.
    /// </summary>
    private EventHandler _slotAppeared;
    /// <summary>
    /// Fired when a new connection is available or the count of the connections change in some way.
    /// </summary>
    public event EventHandler SlotAppeared
    {
      add
      {
        EventHandler handler = this._slotAppeared;
        EventHandler handler2;
        do
        {
          // This lock-free compare-and-swap loop retries until no other thread has changed the
          // delegate between the read and the swap, so concurrent add or remove calls are never
          // lost.
          handler2 = handler;
          EventHandler value2 = (EventHandler)Delegate.Combine(handler2, value);
          handler = Interlocked.CompareExchange<EventHandler>(ref this._slotAppeared, value2, handler2);
        }
        while (handler != handler2);
      }
      remove
      {
        EventHandler handler = this._slotAppeared;
        EventHandler handler2;
        do
        {
          handler2 = handler;
          EventHandler value2 = (EventHandler)Delegate.Remove(handler2, value);
          handler = Interlocked.CompareExchange<EventHandler>(ref this._slotAppeared, value2, handler2);
        }
        while (handler != handler2);
      }
    }
    #endregion

    #region Properties
    /// <summary>
    /// Gets the process list lock.
    /// </summary>
    protected ReaderWriterLockSlim ProcessListLock { get; private set; }

    /// <summary>
    /// Gets a value indicating whether the pool is disposed.
    /// </summary>
    protected bool Disposed { get; private set; }

    /// <summary>
    /// Gets the maximum process number: this is how many processes of this type can be hosted at once.
    /// </summary>
    protected int TargetProcessNumber { get; private set; }

    /// <summary>
    /// Gets the list of live processes.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Changing design here would cause multiple castings to required type when used in child classes which is more ugly")]
    protected Collection<ServiceProcess<T>> HostingProcesses { get; private set; }

    #endregion

    #region Protected methods
    /// <summary>
    /// Called to wait for the process closure or to kill the process.
    /// </summary>
    protected abstract void QuitAllProcesses();

    #endregion


    #region Public methods
    /// <summary>
    /// Called to Dispose of all the resources held by the process and any of its services.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Dispose is called externally by the logic component it is a part of.")]
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }
    #endregion

    #region Protected methods
    /// <summary>
    /// Fires the slot appeared event.
    /// </summary>
    /// <param name="sender">The object that sent the event.</param>
    /// <param name="eventArgs">The event arguments.</param>
    [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "I believe this is fine here")]
    protected virtual void RaiseSlotAppeared(object sender, EventArgs eventArgs)
    {
      // The delegate is copied to a local first, so a handler removed after the null check cannot
      // cause a null call.
      var context = this._slotAppeared;
      if (context != null)
      {
        context(sender, eventArgs);
      }
    }

    /// <summary>
    /// Called to remove a process from the process list once it has been terminated or killed.
    /// </summary>
    /// <param name="sender">The object that sent the event.</param>
    /// <param name="e">The event arguments.</param>
    protected void ProcessDestroyed(object sender, EventArgs e)
    {
      using (var locker = new ReaderWriterLocker(this.ProcessListLock))
      {
        // Removal and the event are both done under the write lock, so SlotAppeared handlers run
        // while the lock is held.
        locker.EnterWriteLock();

        var proc = (ServiceProcess<T>)sender;
        int indexOfProcess = this.HostingProcesses.IndexOf(proc);
        // A process that is not in the list is ignored, but the event is still raised.
        if (indexOfProcess != -1)
        {
          this.HostingProcesses.RemoveAt(indexOfProcess);
        }

        this.RaiseSlotAppeared(this, EventArgs.Empty);
      }
    }
    #endregion
  }
}
