// Stands in for the Galtarix Reporting integration API (Galtarix.Reporting.Integration), the client
// of the separate Reporting product, which is not part of this code: sessions, batches and the
// edit events of a batch are kept in memory and written to the integration logger, and a batch
// summary can be serialized and resumed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Galtarix.Reporting.Integration.API;
using Galtarix.Reporting.Integration.Logging;

namespace Galtarix.Reporting.Integration.Logging
{
    /// <summary>Trace levels of the integration logger.</summary>
    public enum Level
    {
        OFF,
        ERROR,
        WARN,
        INFO,
        DEBUG
    }

    /// <summary>Logger the integration writes to.</summary>
    public interface ILogger
    {
        Level TraceLevel { get; }

        void LogInfo(Type type, string text);
    }
}

namespace Galtarix.Reporting.Integration.API
{
    /// <summary>A document with its pages, reported as not changed in a batch.</summary>
    public class DocumentPartialData
    {
        public string Id { get; set; }

        public IList<string> PageIds { get; set; }
    }
}

namespace Galtarix.Reporting.Integration
{
    public enum ProductID
    {
        KAPT,
        Capture
    }

    public enum ReportingUserType
    {
        Custom,
        REPORTING_USER_TYPE_APPLICATION
    }

    /// <summary>State a batch is left in when its session closes.</summary>
    public enum BatchState
    {
        DisplayInTaskList,
        Committed,
        Completed,
        ExportDelimitedFile,
        Finished,
        Released,
        Uploaded,
        Complete,
        CancelBatch
    }

    public interface ISessionInfo
    {
        string AppId { get; set; }
        ProductID ProductId { get; set; }
        string ModuleName { get; set; }
        string Station { get; set; }
        string SiteName { get; set; }
        int SiteId { get; set; }
        string UserId { get; set; }
        ReportingUserType UserType { get; set; }
    }

    public interface ISessionType
    {
        bool IsProcessingCompleted { get; set; }
        bool IsAutomaticClassification { get; set; }
        bool IsAttended { get; set; }
        bool IsCorrection { get; set; }
        bool IsRecognition { get; set; }
        bool IsValidation { get; set; }
    }

    public interface IBatchInfo
    {
        string Class { get; set; }
        string Description { get; set; }
        string Id { get; set; }
        string Name { get; set; }
        string JobId { get; set; }
        short NodeId { get; set; }
        int EmbeddedProcessCount { get; set; }
    }

    public interface IRules
    {
        int BatchProblems { get; set; }
        int FolderProblems { get; set; }
        int DocumentProblems { get; set; }
    }

    public interface ISeparation
    {
        int CorrectSplits { get; set; }
        int MissingSplits { get; set; }
        int WrongSplits { get; set; }
    }

    public class Performance
    {
        public int KeyStrokes { get; set; }

        public long TimeSpent { get; set; }
    }

    public interface IField
    {
        string Id { get; set; }
        string Name { get; }
        string Value { get; }
        string ColumnName { get; set; }
        int RowId { get; set; }
        bool IsChanged { get; set; }
        bool IsValid { get; set; }
        int KeyStrokes { get; set; }
    }

    public interface IPage
    {
        string Id { get; }
    }

    public interface IDocument
    {
        string Id { get; }
        string OriginalDocId { get; set; }
        string DocumentType { get; set; }
        string DocumentTypeId { get; set; }
        string DocumentGroupCategoryId { get; set; }
        string DocumentGroupCategoryName { get; set; }
        string DocumentGroupId { get; set; }
        string DocumentGroupName { get; set; }
        string DocumentGroupVersion { get; set; }
        string TransformationClass { get; set; }
        string GroupValue { get; set; }
        string Class { get; set; }
        bool IsCompleted { get; set; }
        Performance Performance { get; }
        IList<IField> Fields { get; }
        IList<string> Pages { get; }
        IList<IPage> PageObjects { get; }
    }

    /// <summary>Edit events of an interactive batch session.</summary>
    public interface IEdit
    {
        bool IsInteractive { get; set; }
        void CreateDocument(string docId);
        void DeleteDocument(string docId, IList<string> pageIds);
        void MoveDocument(string docId, IList<string> pageIds);
        void CopyDocument(string docId, string newDocId, IList<string> newPageIds);
        void MoveDocumentOut(string docId, IList<string> pageIds);
        void MoveDocumentIn(string docId, IList<string> pageIds);
        void MergeDocument(string removedDocId, string remainingDocId, IList<string> pageIds);
        void MovePage(string pageId, string sourceDocId);
        void CopyPage(string pageId, string newPageId, string targetDocId);
        void SplitDocument(string originalDocId, string newDocId, IList<string> pageIds);
        void ChangeSuggestedClass(string docId);
        void ChangeConfidentClass(string docId);
        void AcceptSuggestedClass(string docId);
        void OverrideDocumentProblem(string docId);
        void OverrideFolderProblem(string folderId);
        void RestoreDocumentProblem(string docId);
        void RestoreFolderProblem(string folderId);
        void ScanPage(string pageId, string docId);
        void DeletePage(string pageId, string docId);
        void RotatePage(string pageId, string docId);
        void RejectDocument(string docId, string rejectionNote);
        void UnrejectDocument(string docId);
        void AnnotatePage(string pageId, string docId);
        void RejectPage(string pageId, string rejectionNote, string docId);
        void UnrejectPage(string pageId, string docId);
        void DeleteDocumentFieldRow(string docId, string fieldName, int rowId);
        void DeleteAnnotation(string docId, string pageId);
        void ExportDocument(string docId, string exportConnectorId, string exportedId);
        void ReplacePage(string pageId, string docId);
        void SendPendingChanges();
    }

    public interface IBatchSession
    {
        IBatchInfo BatchInfo { get; }
        IEdit GetEditSession();
        void StartDocumentReview(IRules rules);
        void EndDocumentReview(ISeparation separation);
        string SerializeBatchSummary();
        void CloseWithSomeDocumentsNotChanged(BatchState state, IRules rules, IEnumerable<IDocument> documents, ISeparation separation, IEnumerable<DocumentPartialData> unchangedDocuments);
    }

    /// <summary>Sends reporting data, as a reporting function's serialized input, to the staging store.</summary>
    public interface IDirectDataSender
    {
        void SendData(string functionName, byte[] data, bool isCompressed);
    }

    /// <summary>Helpers the product's own services use.</summary>
    public interface IInternalHelpers
    {
        IDirectDataSender CreateDirectDataSender(string connectionString);
    }

    public interface ISession
    {
        IBatchSession CreateBatch(IBatchInfo batchInfo, ISessionType sessionType);
        IBatchSession OpenBatch(IBatchInfo batchInfo, ISessionType sessionType);
        IBatchSession ResumeBatch(string batchSummary);
    }

    /// <summary>Generic report records.</summary>
    public static class GenericReportWriter
    {
        /// <summary>A named value of a generic report record.</summary>
        public class Element
        {
            public string Name { get; set; }

            public string Value { get; set; }
        }
    }

    /// <summary>Entry point of the integration: creates the report objects and opens sessions.</summary>
    public static class Reporting
    {
        private static readonly object Sync = new object();
        private static readonly List<string> ReportedEvents = new List<string>();

        public static ILogger Logger { get; set; }

        /// <summary>Gets the events reported since the process started.</summary>
        public static IList<string> Events
        {
            get
            {
                lock (Sync)
                {
                    return ReportedEvents.ToList();
                }
            }
        }

        public static ISessionInfo CreateSessionInfo()
        {
            return new SessionInfo();
        }

        public static ISessionType CreateSessionType()
        {
            return new SessionType();
        }

        public static IBatchInfo CreateBatchInfo()
        {
            return new BatchInfo();
        }

        public static IRules CreateRulesInfo()
        {
            return new Rules();
        }

        public static ISeparation CreateSeparationInfo()
        {
            return new Separation();
        }

        public static IDocument CreateDocument(string id)
        {
            return new Document(id);
        }

        public static IPage CreatePage(string id)
        {
            return new Page(id);
        }

        public static IField CreateField(string name, string value)
        {
            return new Field(name, value);
        }

        public static ISession Open(ISessionInfo sessionInfo)
        {
            Report("Open session {0}/{1} user {2} at {3}", sessionInfo.AppId, sessionInfo.ModuleName, sessionInfo.UserId, sessionInfo.Station);
            return new Session();
        }

        public static void Close()
        {
            Report("Close session");
        }

        /// <summary>Gets the helpers that the product's own services use to hand reporting data on.</summary>
        public static IInternalHelpers GetInternalHelpers()
        {
            return new InternalHelpers();
        }

        internal static void Report(string format, params object[] args)
        {
            string text = string.Format(CultureInfo.InvariantCulture, format, args);
            lock (Sync)
            {
                ReportedEvents.Add(text);
            }

            if (Logger != null && Logger.TraceLevel >= Level.INFO)
            {
                Logger.LogInfo(typeof(Reporting), text);
            }
        }

        private class InternalHelpers : IInternalHelpers
        {
            public IDirectDataSender CreateDirectDataSender(string connectionString)
            {
                return new DirectDataSender();
            }
        }

        private class DirectDataSender : IDirectDataSender
        {
            public void SendData(string functionName, byte[] data, bool isCompressed)
            {
                Report("Send data for {0}: {1} bytes{2}", functionName, data == null ? 0 : data.Length, isCompressed ? " (compressed)" : string.Empty);
            }
        }

        private class SessionInfo : ISessionInfo
        {
            public string AppId { get; set; }
            public ProductID ProductId { get; set; }
            public string ModuleName { get; set; }
            public string Station { get; set; }
            public string SiteName { get; set; }
            public int SiteId { get; set; }
            public string UserId { get; set; }
            public ReportingUserType UserType { get; set; }
        }

        private class SessionType : ISessionType
        {
            public bool IsProcessingCompleted { get; set; }
            public bool IsAutomaticClassification { get; set; }
            public bool IsAttended { get; set; }
            public bool IsCorrection { get; set; }
            public bool IsRecognition { get; set; }
            public bool IsValidation { get; set; }
        }

        private class BatchInfo : IBatchInfo
        {
            public string Class { get; set; }
            public string Description { get; set; }
            public string Id { get; set; }
            public string Name { get; set; }
            public string JobId { get; set; }
            public short NodeId { get; set; }
            public int EmbeddedProcessCount { get; set; }
        }

        private class Rules : IRules
        {
            public int BatchProblems { get; set; }
            public int FolderProblems { get; set; }
            public int DocumentProblems { get; set; }
        }

        private class Separation : ISeparation
        {
            public int CorrectSplits { get; set; }
            public int MissingSplits { get; set; }
            public int WrongSplits { get; set; }
        }

        private class Field : IField
        {
            public Field(string name, string value)
            {
                Name = name;
                Value = value;
            }

            public string Id { get; set; }
            public string Name { get; private set; }
            public string Value { get; private set; }
            public string ColumnName { get; set; }
            public int RowId { get; set; }
            public bool IsChanged { get; set; }
            public bool IsValid { get; set; }
            public int KeyStrokes { get; set; }
        }

        private class Page : IPage
        {
            public Page(string id)
            {
                Id = id;
            }

            public string Id { get; private set; }
        }

        private class Document : IDocument
        {
            public Document(string id)
            {
                Id = id;
                Performance = new Performance();
                Fields = new List<IField>();
                Pages = new List<string>();
                PageObjects = new List<IPage>();
            }

            public string Id { get; private set; }
            public string OriginalDocId { get; set; }
            public string DocumentType { get; set; }
            public string DocumentTypeId { get; set; }
            public string DocumentGroupCategoryId { get; set; }
            public string DocumentGroupCategoryName { get; set; }
            public string DocumentGroupId { get; set; }
            public string DocumentGroupName { get; set; }
            public string DocumentGroupVersion { get; set; }
            public string TransformationClass { get; set; }
            public string GroupValue { get; set; }
            public string Class { get; set; }
            public bool IsCompleted { get; set; }
            public Performance Performance { get; private set; }
            public IList<IField> Fields { get; private set; }
            public IList<string> Pages { get; private set; }
            public IList<IPage> PageObjects { get; private set; }
        }

        private class Session : ISession
        {
            public IBatchSession CreateBatch(IBatchInfo batchInfo, ISessionType sessionType)
            {
                Report("Create batch {0} ({1})", batchInfo.Id, batchInfo.Name);
                return new BatchSession(batchInfo);
            }

            public IBatchSession OpenBatch(IBatchInfo batchInfo, ISessionType sessionType)
            {
                Report("Open batch {0} ({1})", batchInfo.Id, batchInfo.Name);
                return new BatchSession(batchInfo);
            }

            public IBatchSession ResumeBatch(string batchSummary)
            {
                var parts = (batchSummary ?? string.Empty).Split('|');
                var batchInfo = new BatchInfo { Id = parts[0], Name = parts.Length > 1 ? parts[1] : null };
                Report("Resume batch {0}", batchInfo.Id);
                return new BatchSession(batchInfo);
            }
        }

        private class BatchSession : IBatchSession
        {
            public BatchSession(IBatchInfo batchInfo)
            {
                BatchInfo = batchInfo;
            }

            private Edit _edit;

            public IBatchInfo BatchInfo { get; private set; }

            /// <summary>The batch has one edit session, which holds the edits not sent yet.</summary>
            public IEdit GetEditSession()
            {
                return _edit ?? (_edit = new Edit(BatchInfo.Id));
            }

            public void StartDocumentReview(IRules rules)
            {
                Report("Batch {0}: review started, problems batch {1}, folders {2}, documents {3}", BatchInfo.Id, rules.BatchProblems, rules.FolderProblems, rules.DocumentProblems);
            }

            public void EndDocumentReview(ISeparation separation)
            {
                Report("Batch {0}: review ended, splits correct {1}, missing {2}, wrong {3}", BatchInfo.Id, separation.CorrectSplits, separation.MissingSplits, separation.WrongSplits);
            }

            public string SerializeBatchSummary()
            {
                return BatchInfo.Id + "|" + BatchInfo.Name;
            }

            public void CloseWithSomeDocumentsNotChanged(BatchState state, IRules rules, IEnumerable<IDocument> documents, ISeparation separation, IEnumerable<DocumentPartialData> unchangedDocuments)
            {
                var reported = (documents ?? Enumerable.Empty<IDocument>()).ToList();
                var unchanged = (unchangedDocuments ?? Enumerable.Empty<DocumentPartialData>()).ToList();
                Report("Batch {0}: closed {1}, {2} documents reported ({3}), {4} unchanged", BatchInfo.Id, state, reported.Count, string.Join(", ", reported.Select(d => d.Id + ":" + d.DocumentTypeId)), unchanged.Count);
            }
        }

        private class Edit : IEdit
        {
            private readonly string _batchId;
            private readonly List<string> _pending = new List<string>();

            public Edit(string batchId)
            {
                _batchId = batchId;
            }

            public bool IsInteractive { get; set; }
            public void CreateDocument(string docId) { Event("CreateDocument", docId); }
            public void DeleteDocument(string docId, IList<string> pageIds) { Event("DeleteDocument", docId, Join(pageIds)); }
            public void MoveDocument(string docId, IList<string> pageIds) { Event("MoveDocument", docId, Join(pageIds)); }
            public void CopyDocument(string docId, string newDocId, IList<string> newPageIds) { Event("CopyDocument", docId, newDocId, Join(newPageIds)); }
            public void MoveDocumentOut(string docId, IList<string> pageIds) { Event("MoveDocumentOut", docId, Join(pageIds)); }
            public void MoveDocumentIn(string docId, IList<string> pageIds) { Event("MoveDocumentIn", docId, Join(pageIds)); }
            public void MergeDocument(string removedDocId, string remainingDocId, IList<string> pageIds) { Event("MergeDocument", removedDocId, remainingDocId, Join(pageIds)); }
            public void MovePage(string pageId, string sourceDocId) { Event("MovePage", pageId, sourceDocId); }
            public void CopyPage(string pageId, string newPageId, string targetDocId) { Event("CopyPage", pageId, newPageId, targetDocId); }
            public void SplitDocument(string originalDocId, string newDocId, IList<string> pageIds) { Event("SplitDocument", originalDocId, newDocId, Join(pageIds)); }
            public void ChangeSuggestedClass(string docId) { Event("ChangeSuggestedClass", docId); }
            public void ChangeConfidentClass(string docId) { Event("ChangeConfidentClass", docId); }
            public void AcceptSuggestedClass(string docId) { Event("AcceptSuggestedClass", docId); }
            public void OverrideDocumentProblem(string docId) { Event("OverrideDocumentProblem", docId); }
            public void OverrideFolderProblem(string folderId) { Event("OverrideFolderProblem", folderId); }
            public void RestoreDocumentProblem(string docId) { Event("RestoreDocumentProblem", docId); }
            public void RestoreFolderProblem(string folderId) { Event("RestoreFolderProblem", folderId); }
            public void ScanPage(string pageId, string docId) { Event("ScanPage", pageId, docId); }
            public void DeletePage(string pageId, string docId) { Event("DeletePage", pageId, docId); }
            public void RotatePage(string pageId, string docId) { Event("RotatePage", pageId, docId); }
            public void RejectDocument(string docId, string rejectionNote) { Event("RejectDocument", docId, rejectionNote); }
            public void UnrejectDocument(string docId) { Event("UnrejectDocument", docId); }
            public void AnnotatePage(string pageId, string docId) { Event("AnnotatePage", pageId, docId); }
            public void RejectPage(string pageId, string rejectionNote, string docId) { Event("RejectPage", pageId, rejectionNote, docId); }
            public void UnrejectPage(string pageId, string docId) { Event("UnrejectPage", pageId, docId); }
            public void DeleteDocumentFieldRow(string docId, string fieldName, int rowId) { Event("DeleteDocumentFieldRow", docId, fieldName, rowId.ToString(CultureInfo.InvariantCulture)); }
            public void DeleteAnnotation(string docId, string pageId) { Event("DeleteAnnotation", docId, pageId); }
            public void ExportDocument(string docId, string exportConnectorId, string exportedId) { Event("ExportDocument", docId, exportConnectorId, exportedId); }
            public void ReplacePage(string pageId, string docId) { Event("ReplacePage", pageId, docId); }

            private static string Join(IEnumerable<string> ids)
            {
                return ids == null ? string.Empty : string.Join(",", ids);
            }

            /// <summary>Writes the edits made since the last call, in the order they were made.</summary>
            public void SendPendingChanges()
            {
                foreach (var edit in _pending)
                {
                    Report("Batch {0}: {1}", _batchId, edit);
                }
                _pending.Clear();
            }

            private void Event(string name, params string[] args)
            {
                _pending.Add(name + "(" + string.Join(", ", args) + ")");
            }
        }
    }
}
