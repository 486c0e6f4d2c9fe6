using System;
using System.Threading;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core.Execution;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionDocument;
using Galtarix.CEBPM.DataLayer.Api;
using Logger = Galtarix.CEBPM.CPUServer.Common.Diagnostics.Logger;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces
{
    /// <summary>
    /// One document of one execution step, as the dispatcher queues it. The dispatcher's sorted set
    /// runs documents of synchronous calls first, then by activity priority (lower value first),
    /// then by due date, then in the order they were created.
    /// </summary>
    public abstract class DocumentExecution : IComparable<DocumentExecution>, IDisposable
    {
        private static readonly Logger Logger = Logger.GetAssemblyLogger<DocumentExecution>();
        private static long _lastSequence;
        private readonly long _sequence = Interlocked.Increment(ref _lastSequence);

        private const int MaxExecutionAttempts = 3;
        private int _executionAttemptNumber;

        /// <summary>
        /// Raised once the document is done, whether it succeeded, failed or was aborted.
        /// </summary>
        public event EventHandler<DocumentExecutedEventArgs> DocumentProcessed;

        public abstract IExecutionStep ParentStep { get; protected set; }
        public abstract IDocument Document { get; protected set; }
        public abstract DateTime ActivityDueDate { get; protected set; }
        public abstract short ActivityPriority { get; protected set; }

        /// <summary>
        /// Set by the step when it hands the document out for execution.
        /// </summary>
        public DateTime ProcessingStartedAt { get; set; }

        public bool IsFromSyncActivity
        {
            get { return ParentStep.ParentTask.IsFromSynchronousCall; }
        }

        public virtual string NameForLogging
        {
            get { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} of document {1}", GetType().Name, Document.Id); }
        }

        public int CompareTo(DocumentExecution other)
        {
            if (ReferenceEquals(this, other)) return 0;
            if (other == null) return -1;
            int result = other.IsFromSyncActivity.CompareTo(IsFromSyncActivity);
            if (result == 0) result = ActivityPriority.CompareTo(other.ActivityPriority);
            if (result == 0) result = ActivityDueDate.CompareTo(other.ActivityDueDate);
            return result != 0 ? result : _sequence.CompareTo(other._sequence);
        }

        /// <summary>
        /// Why the dispatcher could not hand the document to a process the last time.
        /// </summary>
        public Exception SendError { get; set; }

        /// <summary>
        /// Counts a failed hand-off of the document to a process; past the last allowed attempt it
        /// throws with the reason of the last failure, so the dispatcher stops retrying the document.
        /// </summary>
        public void IncreaseExecutionAttemptNumber()
        {
            _executionAttemptNumber++;
            if (_executionAttemptNumber > MaxExecutionAttempts)
            {
                throw new CPUServerException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    "{0} could not be sent for execution in {1} attempts: {2}", NameForLogging, MaxExecutionAttempts,
                    SendError == null ? null : SendError.Message), SendError);
            }
        }

        /// <summary>
        /// Reports the document as processed on behalf of the dispatcher.
        /// </summary>
        public void RaiseDocumentProcessed(object sender, DocumentExecutedEventArgs args)
        {
            OnDocumentProcessed(args);
        }

        /// <summary>
        /// Tells the step that the document was dropped because its step was aborted.
        /// </summary>
        public void RaiseAbortDocumentExecution()
        {
            OnDocumentProcessed(new DocumentExecutedEventArgs(this, false, new CPUServerException("The execution step of the document was aborted")));
        }

        /// <summary>
        /// Runs the clean-up, then reports the result; a failing clean-up is logged and turns a
        /// success into a failure. A null result counts as a failure.
        /// </summary>
        protected void SafelyFinishDocumentProcessing(DocumentExecutedEventArgs executedArgs, Action cleanUp)
        {
            try
            {
                if (cleanUp != null)
                {
                    cleanUp();
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("Failed to finish processing of {0}: {1}", NameForLogging, ex.ToString());
                if (executedArgs == null || executedArgs.Succeeded)
                {
                    executedArgs = new DocumentExecutedEventArgs(this, false, ex);
                }
            }

            OnDocumentProcessed(executedArgs ?? new DocumentExecutedEventArgs(this, false, new CPUServerException("Document processing ended without a result")));
        }

        /// <summary>
        /// A document can be processed when it has pages or a source file.
        /// </summary>
        protected bool ValidateDocumentCorrectness(out string error)
        {
            error = null;
            if (Document.Pages.Count == 0 && Document.SourceFile == null)
            {
                error = "Document has neither pages nor a source file";
            }
            return error == null;
        }

        protected void MarkDocumentAsInvalid(string errorDescription)
        {
            MarkDocumentAsInvalid(errorDescription, true);
        }

        /// <summary>
        /// Marks the document invalid with the given description; commit saves it at once.
        /// </summary>
        protected void MarkDocumentAsInvalid(string errorDescription, bool commit)
        {
            Document.Valid = false;
            Document.ErrorDescription = errorDescription;
            if (commit)
            {
                Document.Commit();
            }
        }

        protected void RejectDocument(string reason)
        {
            Document.Rejected = true;
            Document.RejectedByFailure = true;
            Document.RejectionReason = reason;
            Document.Commit();
        }

        /// <summary>
        /// Takes the document again from the repository, locked exclusively for this server.
        /// </summary>
        protected void ApplyExclusiveLockToDocument()
        {
            Document = ParentStep.ParentTask.Repository.GetDocumentById(Document.Id, DocumentLockType.Exclusive, CPUServerOptions.ThisInstanceOfTs);
        }

        protected void CommitDocument()
        {
            Document.Commit();
        }

        /// <summary>
        /// Records the activity in the document's execution history (and counts its licensed pages)
        /// before committing it; a document of a task that is no activity is committed as it is.
        /// </summary>
        protected void CommitDocumentWithTagging()
        {
            var activity = ParentStep.ParentTask as IActivityExecution;
            if (activity != null)
            {
                Document.TagDocument(activity.VolumeLicensingSupport, activity.Task.NodeIdentity);
            }
            Document.Commit();
        }

        /// <summary>
        /// Releases the document when this server holds its lock.
        /// </summary>
        protected void UnlockDocument(IDocument document)
        {
            if (document != null && document.Locked && document.LockedBy == CPUServerOptions.ThisInstanceOfTs)
            {
                ParentStep.ParentTask.Repository.UnlockDocument(document);
            }
        }

        private void OnDocumentProcessed(DocumentExecutedEventArgs args)
        {
            var handler = DocumentProcessed;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
