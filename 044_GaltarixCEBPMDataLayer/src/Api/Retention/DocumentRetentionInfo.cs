using System;
using System.Collections.Generic;

namespace Galtarix.CEBPM.DataLayer.Api.Retention
{
    /// <summary>
    /// A document that a retention query found: its internal id and the internal id of its root folder.
    /// </summary>
    public class DocumentRetentionInfo
    {
        public DocumentRetentionInfo(long internalId, long rootInternalId)
        {
            InternalId = internalId;
            RootInternalId = rootInternalId;
        }

        public long InternalId { get; }
        public long RootInternalId { get; }
    }

    /// <summary>
    /// The criteria of a retention query: which documents may be deleted.
    /// </summary>
    public class RetentionQueryData
    {
        private readonly List<DocumentTypeRetentionQueryData> documentTypeData = new List<DocumentTypeRetentionQueryData>();

        /// <summary>Gets or sets the time documents must be unchanged since to be deleted; null keeps them.</summary>
        public DateTime? UnchangedSince { get; set; }

        /// <summary>Gets the criteria of the document types that have their own retention.</summary>
        public IReadOnlyList<DocumentTypeRetentionQueryData> DocumentTypeData
        {
            get { return documentTypeData; }
        }

        public void AddDocumentTypeData(DocumentTypeRetentionQueryData data)
        {
            documentTypeData.Add(data);
        }
    }

    /// <summary>
    /// The retention of one document type: its documents must be unchanged since the time to be
    /// deleted; null keeps them.
    /// </summary>
    public class DocumentTypeRetentionQueryData
    {
        public DocumentTypeRetentionQueryData(string documentTypeId, DocumentRetentionMode retentionMode, DateTime? unchangedSince)
        {
            DocumentTypeId = documentTypeId;
            RetentionMode = retentionMode;
            UnchangedSince = unchangedSince;
        }

        public string DocumentTypeId { get; }
        public DocumentRetentionMode RetentionMode { get; }
        public DateTime? UnchangedSince { get; }
    }

    /// <summary>
    /// What the retention time of a document type is counted from.
    /// </summary>
    public enum DocumentRetentionMode
    {
        None = 0,
        BasedOnAccessTime = 1,
        BasedOnFinishTime = 2,
        LastAccessed = 3,
    }
}
