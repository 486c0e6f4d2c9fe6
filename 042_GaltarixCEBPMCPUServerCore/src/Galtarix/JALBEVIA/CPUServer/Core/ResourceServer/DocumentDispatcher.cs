/*
 * Queues documents from execution steps and hands each one to a worker process from one of two
 * pools, while keeping a shared count of free worker slots. Callers add documents through
 * PutAllDocuments, and Start runs DispatcherLoop on a long-running task that waits on events,
 * drops documents of aborted steps and dispatches one document per pass. Each dispatch or
 * GetTransformationProcess call takes one slot, and the pools' SlotAppeared events give slots back
 * through OnSlotAppeared. Some slots are held back so that only documents from sync activities can
 * use them, and CanTakeActivity asks callers for more work when slots would otherwise sit idle.
 */
namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;
	using System.Threading;
	using System.Threading.Tasks;

	using DalsaTix.Common.Configuration;

	using Galtarix.CEBPM.CPUServer.Common;
	using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
	using Galtarix.CEBPM.CPUServer.Core.Execution;
	using Galtarix.CEBPM.CPUServer.Core.Model;
	using Galtarix.CEBPM.CPUServer.Core.OnlineLearning;
	using Galtarix.CEBPM.CPUServer.Core.Projects;
	using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionDocument;
	using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
	using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ProcessPools;
	using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
	using Logger = Galtarix.CEBPM.CPUServer.Common.Diagnostics.Logger;

	/// <summary>
	/// Dispatches tasks from sync and async workers
	/// </summary>
	public class DocumentDispatcher : IDisposable
	{
		#region Fields

		private static readonly Logger PerfLogger = Logger.GetAssemblyPerformanceLogger();

		private readonly Logger _logger = Logger.GetAssemblyLogger<DocumentDispatcher>();

		/// <summary>
		/// Pending documents, kept in the order set by DocumentExecution's comparison; any access
		/// goes through _docLock because the loop thread and callers share it.
		/// </summary>
		private readonly SortedSet<DocumentExecution> _incomingDocuments;

		private readonly ReaderWriterLockSlim _docLock = new ReaderWriterLockSlim();

		/// <summary>
		/// Auto-reset events wake the loop; each one resets itself as soon as a single wait returns
		/// on it.
		/// </summary>
		private readonly AutoResetEvent _slotAppearedEvent = new AutoResetEvent(false);

		private readonly AutoResetEvent _documentAppearedEvent = new AutoResetEvent(false);

		/// <summary>
		/// Manual-reset, so once Stop sets it, every later check in the loop sees it, including the
		/// zero-timeout check at the top of each pass.
		/// </summary>
		private readonly ManualResetEvent _stopDispatcherEvent = new ManualResetEvent(false);

		private readonly TransformationProcessPool _transformationProcessPool;

		private readonly ProcessingServicePool _processingServicePool;
        
		private int _targetProcessNumber;

		/// <summary>
		/// Slots that documents not from a sync activity may not use; it ranges from 0 up to the
		/// target count.
		/// </summary>
		private int _reservedSlotsNumber = 0;

		/// <summary>
		/// Read as seconds in WaitForSlot.
		/// </summary>
		private int _pollingTimeout;

		private Task _dispatcherTask;

		/// <summary>
		/// Changed from the loop thread and from pool callbacks, so it only moves through
		/// Interlocked.
		/// </summary>
		private int _freeSlotsNumber;

		private bool _disposed;
		#endregion

		/// <summary>
		/// The pools stay null and all counts stay zero here, which is why QuitAllIdleProcesses and
		/// Dispose check the pools for null.
		/// </summary>
		public DocumentDispatcher()
		{
			_incomingDocuments = new SortedSet<DocumentExecution>();
		}


		public DocumentDispatcher(CPUServerOptions serverOptions)
		{
			// One quarter more slots than logical processors, rounded: 8 processors give
			// Math.Round(10.0) = 10 slots.
			_targetProcessNumber = (int)Math.Round(Environment.ProcessorCount * 1.25);

			if (serverOptions.MaxProcessingSlotsNumber > 0) _targetProcessNumber = serverOptions.MaxProcessingSlotsNumber;
			// Every slot starts free. The count goes down in DispatchNextTask and
			// GetTransformationProcess, and up only in OnSlotAppeared.
			_freeSlotsNumber = _targetProcessNumber;
            
			// With synchronous-only processing every slot is reserved, so only sync documents are
			// dispatched. Otherwise the option is clamped, so that with 10 slots a value of 15
			// becomes 9 and -2 becomes 0.
			if (serverOptions.SynchronousOnlyProcessing) _reservedSlotsNumber = _targetProcessNumber;
			else _reservedSlotsNumber = NormalizeReservedSlotsNumber(serverOptions.ReservedSlotsNumber, _targetProcessNumber);

			_logger.LogInfo("Dispatcher options:\nTarget process number: {0}\nReserved slots number: {1}", _targetProcessNumber, _reservedSlotsNumber);

			_incomingDocuments = new SortedSet<DocumentExecution>();
			_transformationProcessPool = new TransformationProcessPool(_targetProcessNumber, serverOptions.ResourcesCleanupIntervalMin, serverOptions.SynchronousOnlyProcessing, !ApplicationSettings.IsMultitenantDeployment);
			// Both pools report returned slots to the same handler, so one shared free count
			// covers both kinds of worker.
			_transformationProcessPool.SlotAppeared += OnSlotAppeared;

			_processingServicePool = new ProcessingServicePool(_targetProcessNumber, serverOptions.ProcessingProcessExePath);
			_processingServicePool.SlotAppeared += OnSlotAppeared;
		}



		#region Public events

		/// <summary>
		/// Fires when task dispatcher can handle new task
		/// </summary>
		public event EventHandler CanTakeActivity;

		#endregion

		#region Public properties

		/// <summary>
		/// Returns true if task dispatcher is executing
		/// </summary>
		public bool IsStarted
		{
			get { return _dispatcherTask != null; }
		}

		#endregion

		#region Properties

		protected int PollingTimeout
		{
			get { return _pollingTimeout; }
			set { _pollingTimeout = value; }
		}

		/// <summary>
		/// The pools are sized only at construction, so setting this later changes only the
		/// comparison in WaitForSlot.
		/// </summary>
		public int TargetProcessNumber
		{
			get { return _targetProcessNumber; }
			set { _targetProcessNumber = value; }
		}

		protected int FreeSlotsNumber
		{
			get { return _freeSlotsNumber; }
			set { _freeSlotsNumber = value; }
		}

		protected int ReservedSlotsNumber
		{
			get { return _reservedSlotsNumber; }
			set { _reservedSlotsNumber = value; }
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Puts all documents from step to task dispatcher
		/// </summary>
		public void PutAllDocuments(IExecutionStep step)
		{
			using (var activity = _logger.StartNewActivity("Put all documents from step {0} to dispatcher set", step.GetType().Name))
			{
				_logger.LogInfo("Set _taskAppearedEvent");

				// The whole step is drained under one write lock, so the loop never counts a
				// half-added batch. SortedSet.Add ignores a document that compares equal to one
				// already queued.
				using (var docLocker = new ReaderWriterLocker(_docLock))
				{
					docLocker.EnterWriteLock();

					var nextDocument = step.NextDocumentForExecution;
					while (nextDocument != null)
					{
						_incomingDocuments.Add(nextDocument);
						_logger.LogInfo("{0} was added to task dispatcher. _incomingDocuments.Count = {1}",
							nextDocument.NameForLogging, _incomingDocuments.Count);

						nextDocument = step.NextDocumentForExecution;
					}

					//resume thread after new task is added
					_documentAppearedEvent.Set();
				}
			}
		}


		/// <summary>
		/// Takes an extraction worker for work that is not a document of a step; it holds a slot
		/// until the caller unlocks it.
		/// </summary>
		public ServiceProcess<Galtarix.Server.Scheduler.Interface.IExtractionProcess> GetTransformationProcess(TransformationProjectData transProject, TenantInformation tenant)
		{
			// The slot is taken after the process is obtained, so if GetProcess throws, the free
			// count is left as it was.
			var process = _transformationProcessPool.GetProcess(transProject, tenant, null);
			Interlocked.Decrement(ref _freeSlotsNumber);
			return process;
		}

		public void PreloadProject(TransformationProjectData transProject, DynamicSpecificKnowledgebaseData dskbData, TenantInformation tenant)
		{
			_transformationProcessPool.PreloadProject(transProject, dskbData, tenant);
		}


		/// <summary>
		/// Starts task dispatcher, must be called after all needed properties were set
		/// </summary>
		/// <param name="pollingTimeout">Polling timeout for infinite loop inside dispatcher. Should be greater than 0.</param>
		public void Start(int pollingTimeout)
		{
			using (_logger.StartNewActivity("Start dispatcher"))
			{
				// A second Start throws instead of running a second loop over the same set and
				// events.
				if (_dispatcherTask == null)
				{
					_pollingTimeout = pollingTimeout;
					_dispatcherTask = Task.Factory.StartNew(DispatcherLoop, TaskCreationOptions.LongRunning);
				}
				else
				{
					throw new InvalidOperationException("Document dispatcher is already started");
				}
			}
		}


		public void QuitAllIdleProcesses()
		{
			if (_transformationProcessPool != null) _transformationProcessPool.QuitAllIdleProcesses();
			if (_processingServicePool != null) _processingServicePool.QuitAllIdleProcesses();
		}


		/// <summary>
		/// Stops dispatcher execution
		/// </summary>
		public void Stop()
		{
			using (_logger.StartNewActivity("Stop dispatcher"))
			{
				// Aborted documents are cleared here too, so their abort notifications are raised
				// even if the loop does not run another pass.
				TryClearAbortedDocuments();

				if (_dispatcherTask != null)
				{
					_stopDispatcherEvent.Set();

					// The wait gives up after 15 seconds without throwing. _dispatcherTask is not
					// reset, so IsStarted stays true after Stop and Dispose will call Stop again.
					_dispatcherTask.Wait(TimeSpan.FromSeconds(15));
				}
				else
				{
					throw new InvalidOperationException("Dispatcher cannot be stopped because it is not started");
				}
			}
		}

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);

			GC.SuppressFinalize(this);
		}

		#endregion

		protected virtual void Dispose(bool disposing)
		{
			// The flag is set before any release work, so a second Dispose call does nothing even
			// if the first one threw partway.
			if (_disposed) return;
			_disposed = true;

			if (!disposing) return;
			if (IsStarted) Stop();

			if (_processingServicePool != null) _processingServicePool.Dispose();
			_docLock.Dispose();
            _slotAppearedEvent.Dispose();
			_stopDispatcherEvent.Dispose();
			_documentAppearedEvent.Dispose();
			if (_transformationProcessPool != null) _transformationProcessPool.Dispose();
		}
		#endregion

		#region Protected methods

		/// <summary>
		/// Sends task to a service worker for execution
		/// </summary>
		/// <param name="nextDocForExecution">Document to be processed</param>
		/// <returns>true if task was sent to worker for execution</returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Handle all exception in single manner")]
		protected virtual bool SendDocumentForExecution(DocumentExecution nextDocForExecution)
		{
			bool executionStarted = false;

			// The worker kind is chosen by the document's runtime type. A document of neither type
			// gets no routine and makes the method return false without setting SendError.
			var transformationDocumentExecution = nextDocForExecution as KTTDocumentExecutionAbstract;
			int processId = 0;
			try
			{
				Action documentExecutionRoutine = null;

				// Transformation tasks
				//--------------------------------------------------------------------------
				if (transformationDocumentExecution != null)
				{
					// Online learning documents ask the transformation pool for a process with the
					// extra capability flagged by needSnk.
					bool needSnk = transformationDocumentExecution is ExecutionModel.ExecutionDocument.KttOnlineLearningExecution;
					var serviceProcess = _transformationProcessPool.GetProcess(transformationDocumentExecution.TransformationProject, nextDocForExecution.ParentStep.ParentTask.Tenant, transformationDocumentExecution.Dskb, needSnk);
					processId = serviceProcess.UnderlyingProcessId;
					documentExecutionRoutine = () => transformationDocumentExecution.Execute(serviceProcess);
				}
				else
				{
					// CSP tasks
					//--------------------------------------------------------------------------
					var cspsDocumentExecution = nextDocForExecution as Interfaces.CSPPDocumentExecution;
					if (cspsDocumentExecution != null)
					{
						var serviceProcess = _processingServicePool.Process;
						processId = serviceProcess.UnderlyingProcessId;
						documentExecutionRoutine = () => cspsDocumentExecution.Execute(serviceProcess);
					}
				}

				if (documentExecutionRoutine != null)
				{
					// Execution runs on the thread pool, so the dispatcher loop and its write lock
					// are released as soon as the work is queued. Exceptions thrown by the routine
					// are only logged there, and the slot stays counted as taken.
					ThreadPool.QueueUserWorkItem(_ =>
										 {
											 using (new TenantSpecificScope(nextDocForExecution.ParentStep.ParentTask.Tenant))
											 {
												 try
												 {
													 documentExecutionRoutine();
												 }
												 catch (Exception ex)
												 {
													 _logger.LogError("Unhandled exception from document execution occurred:\n" + ex);
												 }
											 }
										 });

					_logger.LogInfo("Started new task to process {0}", nextDocForExecution.NameForLogging);
					PerfLogger.LogInfo("*TS* {0} is executing in process {1}", nextDocForExecution.NameForLogging, processId);
					// True means only that the work was queued, not that it has run.
					executionStarted = true;
				}
			}
			catch (Exception ex)
			{
				_logger.LogError("Failed to send {0} for execution by dispatcher: {1}", nextDocForExecution.NameForLogging, ex.ToString());
				// A failure to get a process is stored on the document, and DispatchNextTask then
				// counts it as a failed attempt.
				nextDocForExecution.SendError = ex;
			}

			return executionStarted;
		}

		/// <summary>
		/// Is called when another document has processed.
		/// </summary>
		protected void OnSlotAppeared(object sender, EventArgs eventArgs)
		{
			using (_logger.StartNewActivity("OnSlotAppeared event handler"))
			{
				// Runs on whatever thread the pool raises the event on. The increment happens
				// before the event is set, so the woken loop already sees the new count.
				Interlocked.Increment(ref _freeSlotsNumber);
				_logger.LogInfo("New free slots number is {0}", _freeSlotsNumber);
				PerfLogger.LogInfo("*TS* Slot appeared, free slots number - {0}", _freeSlotsNumber);

				_slotAppearedEvent.Set();
			}
		}
		#endregion

		#region Private methods

		private static int NormalizeReservedSlotsNumber(int reservedSlotsNumberFromOptions, int targetProcessNumber)
		{
			var result = reservedSlotsNumberFromOptions;
			// Keeps at least one slot open for regular documents and never goes below zero. With a
			// target of 1 the result is 0.
			if (result > targetProcessNumber - 1) result = targetProcessNumber - 1;
			if (result < 0) result = 0;

			return result;
		}

		/// <summary>
		/// Document dispatching loop.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Handle all exception in single manner")]
		private void DispatcherLoop()
		{
			while (true)
			{
				try
				{
					// A zero timeout only polls, so a stop request is noticed at the start of
					// every pass.
					if (_stopDispatcherEvent.WaitOne(0))
					{
						_logger.LogInfo("Stop dispatcher event is set. Break dispatcher loop.");
						break;
					}

					if (_freeSlotsNumber > 0)
					{
						TryClearAbortedDocuments();

						// Reserved slots come off the free count first. With 3 free and 2
						// reserved, 1 slot is open to regular documents; with 2 free and 2
						// reserved, none is.
						int availableSlotsForRegularTasks = _freeSlotsNumber - _reservedSlotsNumber;
						availableSlotsForRegularTasks = availableSlotsForRegularTasks < 0 ? 0 : availableSlotsForRegularTasks;

						int readyRegularTaskCount;
						int readySyncTaskCount;
						using (var docLocker = new ReaderWriterLocker(_docLock))
						{
							docLocker.EnterReadLock();

							// Both counts come from one read-locked snapshot, so documents added
							// later only affect the next pass.
							readySyncTaskCount = _incomingDocuments.Count(de => de.IsFromSyncActivity);
							readyRegularTaskCount = _incomingDocuments.Count - readySyncTaskCount;
						}

						PerfLogger.LogInfo("*TS* readyRegularTaskCount - {0}\nreadySyncTaskCount - {1}\navailableSlotsForRegularTasks - {2}\n_freeSlotsNumber - {3}", readyRegularTaskCount, readySyncTaskCount, availableSlotsForRegularTasks, _freeSlotsNumber);

							// If there are fewer waiting documents than available slots - ask for new document.
							if (readyRegularTaskCount + readySyncTaskCount < availableSlotsForRegularTasks)
							FlagToTakeNewActivity();

						// Sync documents are dispatched whenever any slot is free, but regular
						// documents need a free slot that is not reserved.
						if (readySyncTaskCount > 0 || (readyRegularTaskCount > 0 && availableSlotsForRegularTasks > 0))
						{
							DispatchNextTask();
						}
						else
						{
							// Nothing can be dispatched, so this waits for a slot, a new document
							// or stop, whichever comes first.
							if (WaitForSlot(true)) break;
						}
					}
					else
					{
						if (WaitForSlot()) break;
					} 
				}
				catch (Exception ex)
				{
					// An exception ends only the current pass; the loop keeps running until stop
					// is signalled.
					_logger.LogError("Unexpected exception in dispatcher loop: {0}", ex.ToString());
				}
			}
		}

		private void DispatchNextTask()
		{
			using (var docLocker = new ReaderWriterLocker(_docLock))
			{
				docLocker.EnterWriteLock();

				// Takes the first document in set order whose step is not aborted, which lets this
				// run even before aborted documents are cleared.
				var nextDocForExecution = _incomingDocuments.FirstOrDefault(docExec => !docExec.ParentStep.Aborted);
				if (nextDocForExecution == null)
				{
					return;
				}

				PerfLogger.LogInfo("*TS* Got document for execution.");
				_logger.LogInfo("Taken {0} (IsFromSyncActivity = {2}). Incoming Document count(inclusive): {1}",
					nextDocForExecution.NameForLogging, _incomingDocuments.Count, nextDocForExecution.IsFromSyncActivity);

				if (SendDocumentForExecution(nextDocForExecution))
				{
					// The document is removed and the slot taken only after a successful send, so
					// a failed document stays queued and is tried again on a later pass.
					_incomingDocuments.Remove(nextDocForExecution);
					Interlocked.Decrement(ref _freeSlotsNumber);
				}
				else
				{
					try
					{
						// A CPUServerException from this call ends the retries: the document is
						// dropped and reported as processed without success, carrying that
						// exception.
						nextDocForExecution.IncreaseExecutionAttemptNumber();
					}
					catch (CPUServerException ex)
					{
						_logger.LogError("Error while trying to send {0} for execution by dispatcher: {1}", nextDocForExecution.NameForLogging, ex.ToString());

						_incomingDocuments.Remove(nextDocForExecution);
						nextDocForExecution.RaiseDocumentProcessed(this, new DocumentExecutedEventArgs(nextDocForExecution, false, ex));
					}
				}
			}
		}

		/// <summary>
		/// Waits until slot will appear or until document will appear.
		/// </summary>
		/// <param name="waitForDocToo">true - wait for next doc too</param>
		/// <returns>True if stop dispatcher event is set, false - otherwise</returns>
		private bool WaitForSlot(bool waitForDocToo = false)
		{
			// The timed-task tick runs before any wait for a slot alone, and before the wait for a
			// document only when every slot is reserved.
			if (!waitForDocToo || _reservedSlotsNumber >= _targetProcessNumber) TimedTasksDispatcher.Instance.Tick();

			var waitHandles = waitForDocToo
				? new WaitHandle[] { _stopDispatcherEvent, _slotAppearedEvent, _documentAppearedEvent }
				: new WaitHandle[] { _stopDispatcherEvent, _slotAppearedEvent };

			var waitType = waitForDocToo ? "*TS* Wait for task or slot" : "*TS* Wait for slot";

			int waitResult;
			using (new PerformanceExecutor(waitType))
			{
				// Index 0 is the stop event, so WaitAny returns 0 only for stop. A slot, a
				// document or a timeout all return false, and the loop then checks its counts
				// again.
				waitResult = WaitHandle.WaitAny(waitHandles, TimeSpan.FromSeconds(_pollingTimeout));
			}

			switch (waitResult)
			{
				case 0:
					return true;

				case WaitHandle.WaitTimeout:
					PerfLogger.LogInfo(waitType + " timeout occurred!");
					break;
			}

			return false;
		}

		/// <summary>
		/// Fire that task dispatcher can handle new task
		/// </summary>
		private void FlagToTakeNewActivity()
		{
			PerfLogger.LogInfo("*TS* Raise CanTakeActivityEvent");

			// The handler runs synchronously on the dispatcher thread, so a slow subscriber delays
			// dispatching.
			if (CanTakeActivity != null)
			{
				CanTakeActivity(this, EventArgs.Empty);
			}
		}

		private void TryClearAbortedDocuments()
		{
			// Only one thread at a time can hold the upgradeable lock, so the loop thread and Stop
			// cannot clear the set at the same time, while plain readers still proceed. The write
			// lock is taken only when the count finds aborted documents.
			_docLock.EnterUpgradeableReadLock();
			try
			{
				var abortedDocCount = _incomingDocuments.Count(docExec => docExec.ParentStep.Aborted);

				if (abortedDocCount > 0)
				{
					using (var docLocker = new ReaderWriterLocker(_docLock))
					{
						docLocker.EnterWriteLock();

						_logger.LogInfo("Remove documents with failed parent step from dispatcher set");

						// Each removed document gets its abort notification while the write lock
						// is still held.
						var removedDocumentCount = _incomingDocuments.RemoveWhere(docExec =>
														  {
															  if (docExec.ParentStep.Aborted)
															  {
																  docExec.RaiseAbortDocumentExecution();
																  return true;
															  }
															  return false;
														  });

						_logger.LogInfo("{0} documents was removed", removedDocumentCount);
					}
				}
			}
			finally
			{
				_docLock.ExitUpgradeableReadLock();
			}
		}
		#endregion
	}
}
