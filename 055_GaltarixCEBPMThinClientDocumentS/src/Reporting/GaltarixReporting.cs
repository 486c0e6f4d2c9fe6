/*
 * Reports the thin client's batch activity to a reporting library. The static factory methods open
 * or resume a batch session, building session, session-type and batch descriptors from SessionData
 * and the root folder. While the batch is open, the Report* methods forward each user edit
 * (documents, pages, folders, classes, problems, rejections, table rows) to an edit session that
 * is created from the batch session on first use and then cached. For document review activities,
 * a review is started when the batch opens and is ended, with page separation counts, when the
 * batch closes. Closing converts each changed data-layer document into a reporting document with
 * its fields, pages, keystrokes and time, then sends pending changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using Galtarix.Reporting.Integration;
using Galtarix.Reporting.Integration.API;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using Galtarix.Reporting.Integration.Logging;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Reporting
{
    using IDocument = Galtarix.CEBPM.DataLayer.Api.IDocument;
    using IField = Galtarix.CEBPM.DataLayer.Api.IField;
    using IPage = Galtarix.CEBPM.DataLayer.Api.IPage;
    using ReportingDocument = Galtarix.Reporting.Integration.IDocument;
    using ReportingField = Galtarix.Reporting.Integration.IField;
    using ReportingPage = Galtarix.Reporting.Integration.IPage;
    using Reporting = Galtarix.Reporting.Integration.Reporting;

    public class GaltarixReporting : IGaltarixReporting
    {
        /// <summary>
        /// Application id written into every reporting session opened by OpenReportingSession.
        /// </summary>
        private const string AppId = "CEBPM_THIN_CLIENT";

        /// <summary>
        /// Batch session this instance reports into; it is fixed by the constructor and shared by
        /// every Report* call and by the close and serialize methods.
        /// </summary>
        private readonly IBatchSession _batchSession;
        /// <summary>
        /// Cached edit session, filled on first access through EditSession.
        /// </summary>
        private IEdit _editSession;

        public SessionData Session { get; set; }

        internal IEdit EditSession
        {
            // Lazily asks the batch session for an edit session and keeps it, so later Report*
            // calls reuse the same object. When there is no batch session, GetEditSession returns
            // null, the cache stays empty and the next access tries again.
            get { return _editSession ?? (_editSession = GetEditSession()); }
            set { _editSession = value; }
        }

        /// <summary>
        /// Runs once, before the type is first used, so the reporting library's logger is in place
        /// before any session is opened.
        /// </summary>
        static GaltarixReporting()
        {
            Reporting.Logger = new ReportingLogger(Logger.GetReportingLogger());
        }

        /// <summary>
        /// True only for document review activities; cleared once the review has been ended so that
        /// a second close does not end it again.
        /// </summary>
        private bool IsDocumentReview { get; set; }

        /// <summary>
        /// Private: instances come only from OpenBatchSession or ResumeBatchSession.
        /// </summary>
        private GaltarixReporting(IBatchSession batchSession, ActivityType activityType)
        {
            _batchSession = batchSession;
            IsDocumentReview = activityType == ActivityType.DocumentReviewActivity;
        }

        /// <summary>
        /// Creates a new batch when createNew is set, otherwise opens an existing one. For a
        /// document review activity, a given document takes precedence over a given folder when
        /// counting problems; when neither is given, no review is started.
        /// </summary>
        public static GaltarixReporting OpenBatchSession(SessionData sessionData, IFolder root, IFolder folder = null, IDocument document = null, bool createNew = false, bool completeProcessing = false)
        {
            ISession session = OpenReportingSession(sessionData);
            ISessionType sessionType = CreateSessionType(sessionData, completeProcessing);
            IBatchInfo batchInfo = CreateBatchInfo(sessionData, root);

            IBatchSession batchSession = createNew ? session.CreateBatch(batchInfo, sessionType) : session.OpenBatch(batchInfo, sessionType);

            if (sessionData.ActivityType == ActivityType.DocumentReviewActivity)
            {
                if (document != null)
                {
                    StartDocumentReview(batchSession, rules => CountDocumentProblems(document, rules));
                }
                else if (folder != null)
                {
                    StartDocumentReview(batchSession, rules => CountFolderProblems(folder, rules));
                }
            }
            return new GaltarixReporting(batchSession, sessionData.ActivityType);
        }

        /// <summary>
        /// Reattaches to a batch session that was earlier serialized into
        /// sessionData.ReportingBatchSession, without starting a document review.
        /// </summary>
        public static GaltarixReporting ResumeBatchSession(SessionData sessionData)
        {
            ISession session = OpenReportingSession(sessionData);
            IBatchSession batchSession = session.ResumeBatch(sessionData.ReportingBatchSession);

            return new GaltarixReporting(batchSession, sessionData.ActivityType);
        }

        /// <summary>
        /// Builds the session descriptor from the activity type, station and user; the station id
        /// is used for both Station and SiteName, and SiteId is fixed at 0.
        /// </summary>
        private static ISession OpenReportingSession(SessionData sessionData)
        {
            ISessionInfo sessionInfo = Reporting.CreateSessionInfo();
            sessionInfo.AppId = AppId;
            sessionInfo.ProductId = ProductID.KAPT;
            sessionInfo.ModuleName = GetModuleName(sessionData.ActivityType);
            sessionInfo.Station = sessionData.StationId;
            sessionInfo.SiteName = sessionData.StationId;
            sessionInfo.SiteId = 0;
            sessionInfo.UserId = sessionData.UserId;
            sessionInfo.UserType = ReportingUserType.Custom;

            return Reporting.Open(sessionInfo);
        }

        /// <summary>
        /// Serializes the batch summary first and only then sends pending edits, so the returned
        /// text reflects the state before the flush; it returns null when there is no batch
        /// session.
        /// </summary>
        public string SerializeBatch()
        {
            string serialized = _batchSession?.SerializeBatchSummary();
            SendPendingChanges();
            return serialized;
        }

        /// <summary>
        /// Treats every given document as changed by passing no list of unchanged documents.
        /// </summary>
        public void CloseBatchSession(SessionData sessionData, BatchState state, IEnumerable<IDocument> documents)
        {
            CloseBatchSessionWithSomeDocumentsNotChanged(sessionData, state, documents, null);
        }

        /// <summary>
        /// Order matters: any running review is ended with split counts before the batch info is
        /// refreshed and the batch is closed, and pending edits are sent after the close. A null
        /// changedDocuments is treated as empty.
        /// </summary>
        public void CloseBatchSessionWithSomeDocumentsNotChanged(SessionData sessionData, BatchState state, IEnumerable<IDocument> changedDocuments, IEnumerable<DocumentPartialData> unchangedDocumentIdsWithPages)
        {
            changedDocuments = changedDocuments ?? Enumerable.Empty<IDocument>();

            // A close into the task list leaves the review running, so it can continue when the
            // batch is resumed.
            if (IsDocumentReview && state != BatchState.DisplayInTaskList)
            {
                EndDocumentReview(_batchSession, separationInfo => CountSplits(changedDocuments, separationInfo));
                IsDocumentReview = false;
            }
            // Refreshes job, node and embedded process count, since they may have changed since
            // the batch info was built at open time.
            _batchSession.BatchInfo.JobId = sessionData.JobId;
            _batchSession.BatchInfo.NodeId = sessionData.ActivityNodeId;
            _batchSession.BatchInfo.EmbeddedProcessCount = sessionData.ActivityEmbeddedProcessCount;

            string documentTypesString = "None";
            if (sessionData.DocumentTypes != null && sessionData.DocumentTypes.Any())
            {
                // Joins the type names with line breaks for the log. Aggregate would throw on an
                // empty sequence, which the Any check above rules out.
                documentTypesString = sessionData.DocumentTypes.Select(type => type.ToString()).Aggregate((s1, s2) => s1 + Environment.NewLine + s2);
            }

            Reporting.Logger.LogInfo(this.GetType(), string.Format("Available document types: \r\n {0}", documentTypesString));

            // Deferred projection: each document is converted only when the batch session
            // enumerates the sequence, and each conversion also deletes that document's stored
            // field statistics.
            var reportingDocuments = changedDocuments.Select(doc =>
            {
                DocumentType documentType = null;
                // This specific type id is mapped to the default document type; any other id is
                // looked up in the session's types, and a miss leaves documentType null so the
                // document keeps its own type id.
                if (doc.DocumentType.Id == "298D0A0CFE2342A4BB66E240E9E2967D")
                {
                    documentType = DocumentType.GetDefault();
                }
                else if (sessionData.DocumentTypes != null)
                {
                    documentType = sessionData.DocumentTypes.FirstOrDefault(type => doc.DocumentType.Id.Equals(type.Id));
                }
                return CreateReportingDocument(doc, documentType);
            });

            _batchSession.CloseWithSomeDocumentsNotChanged(state, null, reportingDocuments, null, unchangedDocumentIdsWithPages);
            SendPendingChanges();

            // Signals the statistics manager after the close and flush have finished.
            ActivityStatisticsManager.CompletedReport();
        }

        /// <summary>
        /// Closes the reporting library as a whole rather than any single batch.
        /// </summary>
        public static void Close()
        {
            Reporting.Close();
        }

        /// <summary>
        /// Reports only the document id; the page ids are not forwarded.
        /// </summary>
        public void ReportCreateDocument(string docId, IEnumerable<string> pagseIds)
        {
            EditSession.CreateDocument(docId);
        }

        /// <summary>
        /// Collects the folder's documents first, then reports deleting each one together with all
        /// of its page ids.
        /// </summary>
        public void ReportDeleteFolder(IFolder folder)
        {
            var docs = new List<IDocument>();
            Utils.GetFolderDocuments(folder, docs, false);
            foreach (var doc in docs)
            {
                EditSession.DeleteDocument(doc.Id, doc.Pages.Select(page => page.Id).ToList());
            }
        }

        public void ReportDeleteDocument(string docId, IEnumerable<string> deletedPagesIds)
        {
            EditSession.DeleteDocument(docId, deletedPagesIds.ToList());
        }

        public void ReportMoveDocument(string docId, IEnumerable<string> movedPagesIds)
        {
            EditSession.MoveDocument(docId, movedPagesIds.ToList());
        }

        /// <summary>
        /// newPages is passed through as given, without copying.
        /// </summary>
        public void ReportCopyDocument(string docId, string newDocId, IList<string> newPages)
        {
            EditSession.CopyDocument(docId, newDocId, newPages);
        }

        public void ReportMoveDocumentOut(string docId, IEnumerable<string> movedPagesIds)
        {
            EditSession.MoveDocumentOut(docId, movedPagesIds.ToList());
        }

        public void ReportMoveDocumentIn(string docId, IEnumerable<string> movedPagesIds)
        {
            EditSession.MoveDocumentIn(docId, movedPagesIds.ToList());
        }

        /// <summary>
        /// Reports each document leaving, together with all of its page ids.
        /// </summary>
        public void ReportMoveFolderOut(IEnumerable<IDocument> movedDocuments)
        {
            foreach (IDocument doc in movedDocuments)
            {
                ReportMoveDocumentOut(doc.Id, doc.Pages.Select(page => page.Id));
            }
        }

        /// <summary>
        /// Mirror of ReportMoveFolderOut for documents arriving.
        /// </summary>
        public void ReportMoveFolderIn(IEnumerable<IDocument> movedDocuments)
        {
            foreach (IDocument doc in movedDocuments)
            {
                ReportMoveDocumentIn(doc.Id, doc.Pages.Select(page => page.Id));
            }
        }

        public void ReportMergeDocument(string idRemoved, string idRemaining, IEnumerable<string> movedPagesIds)
        {
            EditSession.MergeDocument(idRemoved, idRemaining, movedPagesIds.ToList());
        }

        /// <summary>
        /// Merging folders is reported as a plain move of every document with its pages.
        /// </summary>
        public void ReportMergeFolders(IEnumerable<IDocument> movedDocuments)
        {
            foreach (IDocument doc in movedDocuments)
            {
                ReportMoveDocument(doc.Id, doc.Pages.Select(page => page.Id));
            }
        }

        /// <summary>
        /// Splitting a folder is also reported as a move of each document.
        /// </summary>
        public void ReportSplitFolder(IEnumerable<IDocument> movedDocuments)
        {
            foreach (IDocument doc in movedDocuments)
            {
                ReportMoveDocument(doc.Id, doc.Pages.Select(page => page.Id));
            }
        }

        /// <summary>
        /// Reports each page separately, always with the source document id.
        /// </summary>
        public void ReportMovePages(string sourceDocId, IEnumerable<string> movedPagesIds)
        {
            foreach (string id in movedPagesIds)
            {
                EditSession.MovePage(id, sourceDocId);
            }
        }

        /// <summary>
        /// Pairs original and new page ids by position, so newPagesIds must hold at least as many
        /// ids as origPagesIds. For example, ids a,b copied as x,y become CopyPage(a,x) and
        /// CopyPage(b,y).
        /// </summary>
        public void ReportCopyPages(IEnumerable<string> origPagesIds, IEnumerable<string> newPagesIds, string targetDocId)
        {
            List<string> origPages = origPagesIds.ToList();
            List<string> newPages = newPagesIds.ToList();
            for (int i = 0; i < origPages.Count; i++)
            {
                EditSession.CopyPage(origPages[i], newPages[i], targetDocId);
            }
        }

        public void ReportSplitDocument(string originalId, string newId, IEnumerable<string> movedPagesIds)
        {
            EditSession.SplitDocument(originalId, newId, movedPagesIds.ToList());
        }

        /// <summary>
        /// Ignored outside document review. An unconfident classification is reported as a change
        /// of the suggested class; otherwise it is reported as a change of the confident class.
        /// </summary>
        public void ReportUpdateDocumentType(string docId, bool classificationUnconfident)
        {
            if (!IsDocumentReview)
            {
                return;
            }
            if (classificationUnconfident)
            {
                EditSession.ChangeSuggestedClass(docId);
            }
            else
            {
                EditSession.ChangeConfidentClass(docId);
            }
        }

        /// <summary>
        /// Also ignored outside document review.
        /// </summary>
        public void ReportAcceptSuggestedClass(string docId)
        {
            if (!IsDocumentReview)
            {
                return;
            }
            EditSession.AcceptSuggestedClass(docId);
        }

        public void ReportOverrideDocumentProblem(string docId)
        {
            EditSession.OverrideDocumentProblem(docId);
        }

        public void ReportOverrideFolderProblem(string folderId)
        {
            EditSession.OverrideFolderProblem(folderId);
        }

        public void ReportRestoreDocumentProblem(string docId)
        {
            EditSession.RestoreDocumentProblem(docId);
        }

        public void ReportRestoreFolderProblem(string folderId)
        {
            EditSession.RestoreFolderProblem(folderId);
        }

        /// <summary>
        /// Added pages are reported as scanned pages, one call per page id.
        /// </summary>
        public void ReportAddPages(string docId, IEnumerable<string> pagesIds)
        {
            foreach (string id in pagesIds)
            {
                EditSession.ScanPage(id, docId);
            }
        }

        public void ReportDeletePages(string docId, IEnumerable<string> pagesIds)
        {
            foreach (string id in pagesIds)
            {
                EditSession.DeletePage(id, docId);
            }
        }

        public void ReportRotatePages(string docId, IEnumerable<string> pagesIds)
        {
            foreach (string id in pagesIds)
            {
                EditSession.RotatePage(id, docId);
            }
        }

        public void ReportRejectDocument(string docId, string rejectionNote)
        {
            EditSession.RejectDocument(docId, rejectionNote);
        }

        public void ReportUnrejectDocument(string docId)
        {
            EditSession.UnrejectDocument(docId);
        }

        /// <summary>
        /// Moving a folder is reported as a move of each of its documents with all their pages.
        /// </summary>
        public void ReportMoveFolder(IEnumerable<IDocument> movedDocuments)
        {
            foreach (IDocument doc in movedDocuments)
            {
                ReportMoveDocument(doc.Id, doc.Pages.Select(page => page.Id));
            }
        }

        public void ReportAnnotatePage(string docId, string pageId)
        {
            // The edit session takes the page id before the document id, the reverse of this
            // method's parameters; the same holds for RejectPage and UnrejectPage below.
            EditSession.AnnotatePage(pageId, docId);
        }

        public void ReportRejectPage(string docId, string pageId, string rejectionNote)
        {
            EditSession.RejectPage(pageId, rejectionNote, docId);
        }

        public void ReportUnrejectPage(string docId, string pageId)
        {
            EditSession.UnrejectPage(pageId, docId);
        }

        /// <summary>
        /// Reports one deletion per row id, in the order given.
        /// </summary>
        public void ReportDeleteRowsFromTableField(string docId, string fieldName, IEnumerable<int> rowIds)
        {
            foreach (int id in rowIds)
            {
                EditSession.DeleteDocumentFieldRow(docId, fieldName, id);
            }
        }

        /// <summary>
        /// Replays queued report actions against this instance, in order; each action can call any
        /// Report* method.
        /// </summary>
        public void ReportDelayedOperations(IEnumerable<Action<IGaltarixReporting>> reports)
        {
            foreach (var report in reports)
            {
                report(this);
            }
        }

        public void ReportDeleteAnnotation(string docId, string pageId)
        {
            // Unlike AnnotatePage, DeleteAnnotation takes the document id first.
            EditSession.DeleteAnnotation(docId, pageId);
        }

        public void ReportExportDocument(string docId, string exportConnectorId, string exportedId)
        {
            EditSession.ExportDocument(docId, exportConnectorId, exportedId);
        }

        public void ReportReplacePage(string docId, string pageId)
        {
            EditSession.ReplacePage(pageId, docId);
        }
        
        /// <summary>
        /// Lets the callback fill the rules counters, then marks the whole batch as having one
        /// problem if any folder or document problem was counted, before the review is started.
        /// </summary>
        internal static void StartDocumentReview(IBatchSession batchSession, Action<IRules> countProblems)
        {
            IRules info = Reporting.CreateRulesInfo();
            countProblems(info);
            if (info.FolderProblems > 0 || info.DocumentProblems > 0)
            {
                info.BatchProblems = 1;
            }
            batchSession.StartDocumentReview(info);
        }

        /// <summary>
        /// Fills the separation counters through the callback and hands them to the batch session
        /// to end the review.
        /// </summary>
        internal static void EndDocumentReview(IBatchSession batchSession, Action<ISeparation> countSplits)
        {
            ISeparation info = Reporting.CreateSeparationInfo();
            countSplits(info);
            batchSession.EndDocumentReview(info);
        }

        /// <summary>
        /// Walks subfolders depth first, then the folder's own documents. Each document goes to
        /// CountDocumentProblems, which adds nothing to the counters.
        /// </summary>
        internal static void CountFolderProblems(IFolder folder, IRules rules)
        {
            foreach (IFolder subfolder in folder.Subfolders)
            {
                CountFolderProblems(subfolder, rules);
            }
            foreach (IDocument document in folder.Documents)
            {
                CountDocumentProblems(document, rules);
            }
        }

        /// <summary>
        /// The first page of a document should start a split: if it does, it counts as correct, and
        /// if it does not, it counts as missing. Any later page that is marked as a split counts as
        /// wrong, and any later page that is not marked counts as correct. Example: pages split,
        /// plain, split give Correct 2, Wrong 1, Missing 0.
        /// </summary>
        internal static void CountSplits(IEnumerable<IDocument> documents, ISeparation separationInfo)
        {
            foreach (IDocument document in documents)
            {
                for (int j = 0; j < document.Pages.Count; j++)
                {
                    IPage page = document.Pages[j];
                    if (j == 0)
                    {
                        if (page.SplitPage)
                        {
                            separationInfo.CorrectSplits++;
                        }
                        else
                        {
                            separationInfo.MissingSplits++;
                        }
                    }
                    else if (page.SplitPage)
                    {
                        separationInfo.WrongSplits++;
                    }
                    else
                    {
                        separationInfo.CorrectSplits++;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the activity type to the module name shown in reports; any type not listed falls
        /// back to the default name.
        /// </summary>
        private static string GetModuleName(ActivityType activityType)
        {
            switch (activityType)
            {
                case ActivityType.ScanClient:
                    return "Scan Client";
                case ActivityType.ScanActivity:
                    return "Scan Activity";
                case ActivityType.ValidationActivity:
                    return "Validation Activity";
                case ActivityType.VerificationActivity:
                    return "Verification Activity";
                case ActivityType.DocumentReviewActivity:
                    return "Document Review Activity";
                case ActivityType.DordalixActivity:
                    return "Dordalix Activity";
                case ActivityType.ImportService:
                    return "Import Service";
                case ActivityType.ExportService:
                    return "Export Service";
                case ActivityType.TransferServer:
                    return "Transfer Server";
                default:
                    return "TA Activity";
            }
        }

        private static void CountDocumentProblems(IDocument document, IRules rules)
        {
            // Document problems are never put into the statistics.

            // Nothing to do!
        }

        /// <summary>
        /// Marks every session as attended and as not automatic, correction or recognition.
        /// Validation is set only for validation and verification activities.
        /// </summary>
        private static ISessionType CreateSessionType(SessionData sessionData, bool completeProcessing)
        {
            ISessionType sessionType = Reporting.CreateSessionType();
            sessionType.IsProcessingCompleted = completeProcessing;
            sessionType.IsAutomaticClassification = false;
            sessionType.IsAttended = true;
            sessionType.IsCorrection = false;
            sessionType.IsRecognition = false;
            sessionType.IsValidation = sessionData.ActivityType == ActivityType.ValidationActivity
                                    || sessionData.ActivityType == ActivityType.VerificationActivity;
            return sessionType;
        }

        /// <summary>
        /// Class is left unset when the root has no folder type. Job, node and process count are
        /// copied here and refreshed again at close.
        /// </summary>
        private static IBatchInfo CreateBatchInfo(SessionData sessionData, IFolder root)
        {
            IBatchInfo batchInfo = Reporting.CreateBatchInfo();
            if (root.FolderType != null)
            {
                batchInfo.Class = root.FolderType.Name;
            }
            batchInfo.Description = root.Description;
            batchInfo.Id = root.Id;
            batchInfo.Name = root.DisplayName;
            batchInfo.JobId = sessionData.JobId;
            batchInfo.NodeId = sessionData.ActivityNodeId;
            batchInfo.EmbeddedProcessCount = sessionData.ActivityEmbeddedProcessCount;
            return batchInfo;
        }

        private static ReportingDocument CreateReportingDocument(IDocument dlDoc, DocumentType documentType)
        {
            // Loads the document before any of its properties, fields or pages are read.
            dlDoc.LoadPartialDocument();

            ReportingDocument doc = Reporting.CreateDocument(dlDoc.Id);
            object value;
            Type type;
            // Sets the original document id only when the system property is found and has a
            // non-null value.
            if (Document.GetSystemPropertyValue(dlDoc, "43F14EB486E140B299C8679914101812", out value, out type) && value != null)
            {
                doc.OriginalDocId = Convert.ToString(value);
            }
            if (documentType != null)
            {
                SetReportingDocumentTypeProperties(documentType, doc);
            }
            else
            {
                // When no type was resolved, only the document's type id is carried over, and none
                // of the group, class or version properties are set.
                Reporting.Logger.LogInfo(typeof(GaltarixReporting), string.Format(CultureInfo.InvariantCulture, "Document type(id: \"{0}\") of document(id:\"{1}\") doesn't changed in this session. Previous values preserved.", dlDoc.DocumentType.Id, dlDoc.Id));
                doc.DocumentTypeId = dlDoc.DocumentType.Id;
            }

            // Every document sent at close is marked as completed.
            doc.IsCompleted = true;

            FieldsStat fieldsStat = ActivityStatisticsManager.GetFieldsStat(dlDoc);
            DocumentStat fitConfidenceStat = ActivityStatisticsManager.GetDocumentStat(dlDoc);

            // Keystrokes and time default to 0 when no document statistics exist.
            doc.Performance.KeyStrokes = fitConfidenceStat?.KeyStrokes ?? 0;
            doc.Performance.TimeSpent = fitConfidenceStat?.TimeSpent ?? 0;

            AddReportingFields(dlDoc, doc.Fields, fieldsStat);
            AddReportingPages(dlDoc, doc);

            // Statistics are removed only when field statistics existed, after the fields have
            // consumed them.
            if (fieldsStat != null)
            {
                ActivityStatisticsManager.DeleteDocumentStatistics(dlDoc);
            }
            return doc;
        }

        /// <summary>
        /// Adds one reporting page per data-layer page, keeping the page order.
        /// </summary>
        private static void AddReportingPages(IDocument dlDoc, ReportingDocument doc)
        {
            foreach (IPage page in dlDoc.Pages)
            {
                ReportingPage reportingPage = Reporting.CreatePage(page.Id);
                doc.PageObjects.Add(reportingPage);
            }
        }

        /// <summary>
        /// Matches statistics to fields by field id; a field with no match gets an empty FieldStat
        /// instead of null.
        /// </summary>
        private static void AddReportingFields(IDocument dlDoc, IList<ReportingField> fields, FieldsStat statFields)
        {
            foreach (IField field in dlDoc.Fields)
            {
                FieldStat statField = statFields?.Fields.FirstOrDefault(f => f.Id == field.Id);
                CreateReportingField(field, fields, statField ?? new FieldStat());
            }
        }

        /// <summary>
        /// Class and GroupValue both become "category/group/name", for example
        /// "Finance/Invoices/Invoice". The group version is formatted with the invariant culture,
        /// so the result does not depend on the machine locale.
        /// </summary>
        private static void SetReportingDocumentTypeProperties(DocumentType documentType, ReportingDocument doc)
        {
            doc.DocumentGroupCategoryId = documentType.GroupCategoryId;
            doc.DocumentGroupCategoryName = documentType.GroupCategoryName;
            doc.DocumentGroupId = documentType.GroupId;
            doc.DocumentGroupName = documentType.GroupName;
            doc.DocumentGroupVersion = documentType.GroupVersion.ToString(CultureInfo.InvariantCulture);
            doc.TransformationClass = documentType.Name;
            doc.DocumentTypeId = documentType.Id;
            doc.GroupValue = doc.Class = string.Format("{0}/{1}/{2}", documentType.GroupCategoryName,
                                                       documentType.GroupName, documentType.Name);
        }

        /// <summary>
        /// A field without a table becomes one reporting field; a table field is expanded into one
        /// reporting field per cell.
        /// </summary>
        private static void CreateReportingField(IField dlField, IList<ReportingField> fields, FieldStat fieldStat)
        {
            if (dlField.Table == null)
            {
                ReportingField field = Reporting.CreateField(dlField.Name, dlField.Text);
                field.IsChanged = dlField.Dirty;
                field.IsValid = dlField.Valid;
                field.KeyStrokes = fieldStat.NumKeyStrokes;
                fields.Add(field);
            }
            else
            {
                CreateReportingTableFields(dlField, fieldStat, fields);
            }
        }

        /// <summary>
        /// Each cell becomes a field named after the table field, told apart by ColumnName and
        /// RowId. Cell statistics are found by row id, then matched to cells by position, and a
        /// cell beyond the stats gets 0 keystrokes. Example: a row with 3 cells and a row stat of 2
        /// cells gives the third cell 0. Cells are assumed to line up with the table's columns by
        /// index.
        /// </summary>
        private static void CreateReportingTableFields(IField tableField, FieldStat fieldStat, IList<ReportingField> fields)
        {
            ITable table = tableField.Table;

            foreach (ITableRow row in table.Rows)
            {
                List<CellStat> cellStatsInRow = new List<CellStat>();

                if (fieldStat.Table != null)
                {
                    RowStat rowStat = fieldStat.Table.Rows.FirstOrDefault(r => r.Id == row.Id);
                    cellStatsInRow = rowStat != null ? rowStat.Cells : cellStatsInRow;
                }

                for (int i = 0; i < row.Cells.Count; i++)
                {
                    ITableCell cell = row.Cells[i];
                    ReportingField field = Reporting.CreateField(tableField.Name, cell.Text);
                    field.IsChanged = cell.Dirty;
                    field.IsValid = cell.Valid;
                    field.ColumnName = table.Columns[i].Name;
                    field.RowId = row.Id;
                    field.KeyStrokes = i < cellStatsInRow.Count ? cellStatsInRow[i].NumKeyStrokes : 0;
                    fields.Add(field);
                }
            }
        }

        /// <summary>
        /// Returns null when there is no batch session. Otherwise it marks the edit session as
        /// interactive before returning it.
        /// </summary>
        private IEdit GetEditSession()
        {
            if (_batchSession == null)
            {
                return null;
            }
            IEdit editSession = _batchSession.GetEditSession();
            editSession.IsInteractive = true;

            return editSession;
        }

        /// <summary>
        /// Asks the batch session for an edit session directly rather than through the cached
        /// property, and does nothing when there is no batch session.
        /// </summary>
        private void SendPendingChanges()
        {
            IEdit editSession = GetEditSession();
            editSession?.SendPendingChanges();
        }
    }
}
