/*
 * Wraps one reporting batch made from the reporting session. The constructor describes the batch
 * with the folder's id and the task's name, job, node and embedded process count. It also keeps
 * the class group values that classified documents are stamped with. Callers build reporting
 * documents with the Create methods and pass them to AddDocument. The separation history methods
 * write splits, merges and page moves to the batch's edit session as they happen. Close copies the
 * collected list under the lock, flushes the edit session and closes the batch with that copy, so
 * documents added afterwards are never reported.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces.FactoryInterfaces;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.Reporting.Integration;
using Galtarix.Server.Scheduler.Interface;
using IDocument = Galtarix.CEBPM.DataLayer.Api.IDocument;
using IPage = Galtarix.CEBPM.DataLayer.Api.IPage;
using Logger = Galtarix.CEBPM.CPUServer.Common.Diagnostics.Logger;
using ReportingDocument = Galtarix.Reporting.Integration.IDocument;

namespace Galtarix.CEBPM.CPUServer.Core.Reporting
{
    /// <summary>
    /// One reporting batch of an execution step: the activity's folder is the batch, the documents
    /// the step finished are collected and reported when the batch is closed, and splits are
    /// reported as edits of the batch.
    /// </summary>
    public class BatchSession : IBatchSessionBase, IDisposable
    {
        private readonly Logger _logger = Logger.GetAssemblyLogger<BatchSession>();
        private readonly IBatchSession _batch;
        /// <summary>
        /// Guarded by _sync because AddDocument, Close and Dispose all reach it. It keeps documents
        /// in the order they were added, duplicates included.
        /// </summary>
        private readonly List<ReportingDocument> _documents = new List<ReportingDocument>();
        private readonly object _sync = new object();
        /// <summary>
        /// These five values are copied into every document that CreateClassifiedDocument builds.
        /// Any of them may be null, and null is passed on as is.
        /// </summary>
        private readonly string _classGroupName;
        private readonly string _classGroupVersion;
        private readonly string _classGroupId;
        private readonly string _classGroupCatId;
        private readonly string _classGroupCatName;
        /// <summary>
        /// The first Close sets this under _sync, and later Close calls then return early. Dispose
        /// does not set it.
        /// </summary>
        private bool _closed;

        public BatchSession(ISession reportingSession,
            ICaptureProjectServiceForTenant captureProjectService,
            ICaptureConfigurationServiceForTenant captureConfigurationService,
            IActivityExecution activityExecution,
            IFolder folder,
            bool isAutomaticClassification,
            bool isRecognition,
            string classGroupName,
            string classGroupVersion,
            string classGroupId,
            string classGroupCatId,
            string classGroupCatName)
        {
            // Only these three arguments are needed to build the batch below. A null one fails
            // here instead of inside the reporting calls.
            if (reportingSession == null) throw new ArgumentNullException("reportingSession");
            if (activityExecution == null) throw new ArgumentNullException("activityExecution");
            if (folder == null) throw new ArgumentNullException("folder");

            _classGroupName = classGroupName;
            _classGroupVersion = classGroupVersion;
            _classGroupId = classGroupId;
            _classGroupCatId = classGroupCatId;
            _classGroupCatName = classGroupCatName;

            IBatchInfo batchInfo = Galtarix.Reporting.Integration.Reporting.CreateBatchInfo();
            // The reporting batch takes the activity folder's id as its own id.
            batchInfo.Id = folder.Id;
            batchInfo.Name = activityExecution.Task.Name;
            batchInfo.Class = classGroupName;
            batchInfo.JobId = activityExecution.Task.JobId;
            batchInfo.NodeId = activityExecution.Task.NodeId;
            batchInfo.EmbeddedProcessCount = activityExecution.Task.EmbeddedProcessCount;

            ISessionType sessionType = Galtarix.Reporting.Integration.Reporting.CreateSessionType();
            sessionType.IsAutomaticClassification = isAutomaticClassification;
            sessionType.IsRecognition = isRecognition;
            // Batches made here are always reported as unattended. Only the classification and
            // recognition flags come from the caller.
            sessionType.IsAttended = false;

            // Created once. Every other method works on this batch and its edit session.
            _batch = reportingSession.CreateBatch(batchInfo, sessionType);
        }

        /// <summary>
        /// Adds a finished document to the batch; it is reported when the batch closes.
        /// </summary>
        public void AddDocument(ReportingDocument document)
        {
            // A null document is dropped, so it is neither stored nor reported.
            if (document == null) return;
            lock (_sync)
            {
                _documents.Add(document);
            }
        }

        /// <summary>
        /// Builds the shared base document, then adds the class group held since construction. The
        /// transformation class copies the document type name, so it is whatever CreateDocument
        /// left there when the source document has no type.
        /// </summary>
        public ReportingDocument CreateClassifiedDocument(IDocument document, TimeSpan processingTime, TaskMetrics metrics)
        {
            ReportingDocument result = CreateDocument(document, processingTime);
            result.DocumentGroupId = _classGroupId;
            result.DocumentGroupName = _classGroupName;
            result.DocumentGroupVersion = _classGroupVersion;
            result.DocumentGroupCategoryId = _classGroupCatId;
            result.DocumentGroupCategoryName = _classGroupCatName;
            result.TransformationClass = result.DocumentType;
            return result;
        }

        public ReportingDocument CreateExtractedDocument(IDocument document, TimeSpan processingTime, TaskMetrics metrics)
        {
            ReportingDocument result = CreateDocument(document, processingTime);
            // Each field becomes a reporting field with its name, text, id and validity, in the
            // document's field order.
            foreach (var field in document.Fields)
            {
                var reportingField = Galtarix.Reporting.Integration.Reporting.CreateField(field.Name, field.Text);
                reportingField.Id = field.Id;
                reportingField.IsValid = field.Valid;
                result.Fields.Add(reportingField);
            }
            return result;
        }

        public ReportingDocument CreateForPdfGeneratedDocument(IDocument document, TimeSpan processingTime)
        {
            return CreateDocument(document, processingTime);
        }

        public void AddToSeparationHistory(IDocument sourceDoc, IDocument newDoc)
        {
            // Reported as a split of the source into the new document, which takes the new
            // document's current page ids. The pages must already be on newDoc when this is
            // called.
            _batch.GetEditSession().SplitDocument(sourceDoc.Id, newDoc.Id, newDoc.Pages.Select(p => p.Id).ToList());
        }

        public void RemoveFromSeparationHistory(IDocument sourceDoc, IDocument newDoc)
        {
            // The reverse of a split: the new document's page ids are merged back into the source.
            // newDoc must therefore still hold those pages.
            _batch.GetEditSession().MergeDocument(newDoc.Id, sourceDoc.Id, newDoc.Pages.Select(p => p.Id).ToList());
        }

        public void RemovePageFromSeparationHistory(IDocument sourceDoc, IPage page)
        {
            // Only the page id and the source id are sent, so the page is reported as moved into
            // the source document.
            _batch.GetEditSession().MovePage(page.Id, sourceDoc.Id);
        }

        /// <summary>
        /// Sends the pending edits and reports the collected documents with the batch's final state;
        /// a second call does nothing.
        /// </summary>
        public void Close(BatchState state)
        {
            List<ReportingDocument> documents;
            // The flag is set and the list is copied under the lock. A concurrent Close or
            // AddDocument therefore cannot change what this call reports, and the reporting calls
            // run outside the lock.
            lock (_sync)
            {
                if (_closed) return;
                _closed = true;
                documents = _documents.ToList();
            }

            // Pending splits, merges and moves are sent before the batch is closed with its final
            // document list.
            _batch.GetEditSession().SendPendingChanges();
            // The rules and separation info are new empty objects from the reporting factory. For
            // example, three added documents are closed here and logged with count 3.
            _batch.CloseWithSomeDocumentsNotChanged(state,
                Galtarix.Reporting.Integration.Reporting.CreateRulesInfo(),
                documents,
                Galtarix.Reporting.Integration.Reporting.CreateSeparationInfo(),
                null);
            _logger.LogVerbose("Reporting batch {0} closed as {1} with {2} documents", _batch.BatchInfo.Id, state, documents.Count);
        }

        public void Dispose()
        {
            lock (_sync)
            {
                // Only drops the collected documents. It neither closes the batch nor sets
                // _closed, so a Close after Dispose reports an empty list.
                _documents.Clear();
            }
        }

        /// <summary>
        /// Shared by the three Create methods. Id, type, class and page ids come from the source
        /// document, and the result is always marked completed.
        /// </summary>
        private static ReportingDocument CreateDocument(IDocument document, TimeSpan processingTime)
        {
            ReportingDocument result = Galtarix.Reporting.Integration.Reporting.CreateDocument(document.Id);
            if (document.DocumentType != null)
            {
                result.DocumentType = document.DocumentType.Name;
                result.DocumentTypeId = document.DocumentType.Id;
                result.Class = document.DocumentType.Name;
            }
            result.IsCompleted = true;
            // Whole milliseconds, with the fraction cut off: 1.5 s of processing gives 1500, and
            // 0.9 ms gives 0.
            result.Performance.TimeSpent = (long)processingTime.TotalMilliseconds;
            foreach (var page in document.Pages)
            {
                result.Pages.Add(page.Id);
            }
            return result;
        }
    }
}
