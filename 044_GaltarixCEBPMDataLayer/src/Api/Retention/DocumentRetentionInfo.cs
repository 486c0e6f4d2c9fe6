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
    }
}
