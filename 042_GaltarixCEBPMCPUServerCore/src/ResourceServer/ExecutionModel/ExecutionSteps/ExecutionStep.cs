/*
 * Base class for a processing step that tracks its documents in three collections: pending, in
 * processing and processed. A document moves from the pending queue into the in-processing
 * collection when NextDocumentForExecution hands it out, and into the processed queue when
 * OnDocumentProcessed receives its notification; one reader/writer lock guards both moves. The
 * first failed document marks the step aborted, and once nothing is pending or in processing the
 * step raises StepCompleted with the overall outcome. AddDocumentForExecution drops documents the
 * parent activity has rejected, tracked or finished, and Dispose releases the queued and processed
 * documents, the lock and the batch session.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;

using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core.Execution;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ActivityExecution;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionDocument;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
using Galtarix.CEBPM.CPUServer.Core.Projects;
using Galtarix.CEBPM.CPUServer.Core.Reporting;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Logger = Galtarix.CEBPM.CPUServer.Common.Diagnostics.Logger;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionSteps
{
    public abstract class ExecutionStep : IExecutionStep
    {
        public event EventHandler<ExecutionStepCompletedEventArgs> StepCompleted;

        public bool Aborted { get; protected set; }

        public ReportingSession ReportingSession { get; protected set; }

        public BatchSession BatchSession { get; set; }

        public ITaskExecution ParentTask { get; protected set; }

        /// <summary>
        /// Gets the number of documents waiting to be processed in this transformation step
        /// </summary>
        public int DocumentsForProcessingCount
        {
            // Counts only documents still queued; documents already handed out by
            // NextDocumentForExecution are not included.
            get { return DocumentsForExecution.Count; }
        }

        /// <summary>
        /// Gets the next document to process and updates the appropriate internal document queues.
        /// If there are no more documents to process then null is returned.
        /// </summary>
        public DocumentExecution NextDocumentForExecution
        {
            get
            {
                using (var locker = new ReaderWriterLocker(_stepDocumentsLock))
                {
                    // Both collections are empty only until the first document is handed out, so
                    // the step and activity start times are recorded then. After the first dequeue
                    // that document sits in DocumentsInProcessing or DocumentsProcessed, and this
                    // branch is skipped. Reads on an empty queue before any hand-out also reach
                    // this branch and record the time again.
                    if (DocumentsProcessed.Count == 0 && DocumentsInProcessing.Count == 0)
                    {
                        var activityExecution = ParentTask as IActivityExecution;
                        if (activityExecution != null)
                        {
                            activityExecution.ProcessingStartTime =
                                DateTime.Now;
                        }

                        _stepBeginTime = DateTime.Now;
                    }

                    locker.EnterWriteLock();
                    DocumentExecution nextDoc;
                    // TryDequeue returns false on an empty queue, so callers get null rather than
                    // an exception. Each dequeued document is timestamped for the live-time log
                    // written in OnDocumentProcessed.
                    if (DocumentsForExecution.TryDequeue(out nextDoc))
                    {
                        nextDoc.ProcessingStartedAt = DateTime.Now;
                        DocumentsInProcessing.Add(nextDoc);
                        return nextDoc;
                    }

                    return null;
                }
            }
        }

        /// <summary>
        /// Filled only by OnDocumentProcessed, in completion order.
        /// </summary>
        public ConcurrentQueue<DocumentExecution> DocumentsProcessed { get; private set; }

// ReSharper disable InconsistentNaming
        private readonly Logger _logger = Logger.GetAssemblyLogger<ExecutionStep>();
        /// <summary>
        /// Guards the moves between DocumentsForExecution, DocumentsInProcessing and
        /// DocumentsProcessed. DocumentsInProcessing is a plain Collection, so it depends on this
        /// lock.
        /// </summary>
        private readonly ReaderWriterLockSlim _stepDocumentsLock = new ReaderWriterLockSlim();
        private bool _disposed;
        private DateTime _stepBeginTime;
// ReSharper restore InconsistentNaming

        protected ExecutionStep(ITaskExecution activityExecution, ReportingSession reportingSession)
        {
            // Only the task is checked; reportingSession is stored as given.
            if (null == activityExecution)
            {
                throw new ArgumentNullException("activityExecution");
            }

            DocumentsForExecution = new ConcurrentQueue<DocumentExecution>();
            DocumentsProcessed = new ConcurrentQueue<DocumentExecution>();
            DocumentsInProcessing = new Collection<DocumentExecution>();

            Aborted = false;
            StepAbortionReason = null;

            ParentTask = activityExecution;
            ReportingSession = reportingSession;
        }

        protected Exception StepAbortionReason { get; private set; }
        protected Collection<DocumentExecution> DocumentsInProcessing { get; private set; }
        protected ConcurrentQueue<DocumentExecution> DocumentsForExecution { get; private set; }
        public abstract bool BeginExecution();

        public abstract void EndExecution(bool stepSucceeded);

        /// <summary>
        /// Only records the abort and replaces any earlier reason. Documents already queued or in
        /// processing are left alone, and OnDocumentProcessed reports the step as failed with this
        /// reason once all of them finish.
        /// </summary>
        public void AbortStep(Exception reasonException)
        {
            Aborted = true;
            StepAbortionReason = reasonException;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public bool AddDocumentForExecution(DocumentExecution docExec)
        {
            // Subject for memory leak: does not dispose because it is not its owner. Do not dispose to not break the logic
            var ae = ParentTask as IActivityExecution;
            if(null != ae)
            {
                // A document is skipped when it is rejected, or when execution tracking already
                // lists this activity's node for it. Skipped documents are disposed here and false
                // is returned, so the caller must not use docExec afterwards.
                if (docExec.Document.Rejected || ExecutionTracking.IsActivityIncluded(docExec.Document, ae.Task.NodeIdentity))
                {
                    _logger.LogInfo("Document {0} skipped because it {1}.", 
                        docExec.Document.Id, docExec.Document.Rejected ? "is in Rejected state" : "has already been processed by this activity");
                    _logger.LogVerbose("NodeIdentity = {0} - {1} - {2}", 
                        ae.Task.NodeIdentity.JobId, ae.Task.NodeIdentity.NodeId, ae.Task.NodeIdentity.EmbeddedProcessCount);
                    Utilities.TryToDispose(docExec);
                    return false;
                }

                // A document whose Id matches, by ordinal comparison, one already in the
                // activity's FinishedDocuments is also disposed and dropped.
                if (ae.FinishedDocuments.Any((finishedDocument) =>
                                             string.CompareOrdinal(finishedDocument.Id, docExec.Document.Id) == 0))
                {
                    Utilities.TryToDispose(docExec);
                    return false;
                }
            }

            // When the parent task is not an IActivityExecution, both filters are skipped and
            // every document is enqueued.
            DocumentsForExecution.Enqueue(docExec);
            return true;
        }

        protected void ReportStepExecutionTime()
        {
            // Measured from the time recorded on the first hand-out in NextDocumentForExecution.
            // If no document was ever handed out, _stepBeginTime still holds its default DateTime
            // value.
            var elapsedTime = DateTime.Now - _stepBeginTime;
            _perfLogger.LogInfo("{0} step total processing time is: {1}", this.GetType().Name, elapsedTime);
        }

        protected void OnDocumentProcessed(object sender, DocumentExecutedEventArgs eventArgs)
        {
            using (var locker = new ReaderWriterLocker(_stepDocumentsLock))
            {
                using (_logger.StartNewActivity("OnDocumentProcessed event handler called for {0} at step {1}", eventArgs.DocumentExecution.NameForLogging, this.GetType().Name))
                {
                    locker.EnterWriteLock();

                    var document = eventArgs.DocumentExecution;
                    // The handler detaches itself before updating the collections, so a second
                    // notification from the same document does not reach this step.
                    document.DocumentProcessed -= OnDocumentProcessed;
                    DocumentsInProcessing.Remove(document);

                    DocumentsProcessed.Enqueue(document);

                    _logger.LogInfo("Number of processed documents is {0}, number of processing documents is {1}", DocumentsProcessed.Count, DocumentsInProcessing.Count);
                    var documntLiveTime = (DateTime.Now - eventArgs.DocumentExecution.ProcessingStartedAt);
                    _perfLogger.LogInfo("{0} live time: {1}", eventArgs.DocumentExecution.NameForLogging, documntLiveTime.ToString()); 
                    // Only the first failure is recorded. Later failures and successes leave the
                    // reason unchanged, and an abort already set by AbortStep is kept.
                    if (!Aborted)
                    {
                        if (!eventArgs.Succeeded)
                        {
                            Aborted = true;
                            StepAbortionReason = eventArgs.Error;
                        }
                    }

                    // Completion is checked on every notification. For example, with three
                    // documents the first two notifications still find documents in processing;
                    // the third finds both collections empty and raises StepCompleted.
                    // StepCompleted handlers run while this write lock is still held.
                    if (DocumentsForExecution.Count == 0 && DocumentsInProcessing.Count == 0)
                    {
                        ExecutionStepCompletedEventArgs stepEventArgs;
                        if (Aborted)
                        {
                            stepEventArgs = new ExecutionStepCompletedEventArgs(this, false, StepAbortionReason);
                            _logger.LogInfo("Step {0} is completed with failure: {1}", this.GetType().Name, StepAbortionReason.Message);
                        }
                        else
                        {
                            stepEventArgs = new ExecutionStepCompletedEventArgs(this, true);
                            _logger.LogInfo("Step {0} is completed successfully", this.GetType().Name);
                        }

                        if (StepCompleted != null)
                        {
                            StepCompleted(this, stepEventArgs);
                        }
                    }
                }
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Only pending and processed documents are disposed; documents still in
                    // DocumentsInProcessing are not touched here.
                    ClearAndDispose(DocumentsForExecution);
                    ClearAndDispose(DocumentsProcessed);

                    _stepDocumentsLock.Dispose();

                    // The step disposes its BatchSession and clears the property, so the session
                    // is not reached through this step afterwards.
                    if (BatchSession != null)
                    {
                        BatchSession.Dispose();
                    }
                    BatchSession = null;
                }

                _disposed = true;
            }
        }

        private static void ClearAndDispose(ConcurrentQueue<DocumentExecution> docQueue)
        {
            // The loop also stops when TryDequeue fails even though IsEmpty reported items, so a
            // concurrent consumer cannot keep it spinning.
            while (!docQueue.IsEmpty)
            {
                DocumentExecution execution;
                var result = docQueue.TryDequeue(out execution);
                if(!result)
                {
                    break;
                }

                // do not null execution because it could be updated in Dequeue
                Utilities.TryToDispose(execution);
            }
        }

        private static readonly Logger _perfLogger = Logger.GetAssemblyPerformanceLogger();
    }
}
