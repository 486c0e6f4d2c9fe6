namespace DalsaTix.Core.Model.Capture.Rejection
{
    using System.Runtime.Serialization;

    /// <summary>
    /// This type represents a rejection reason
    /// </summary>
    [DataContract]
    public class RejectionReason
    {
    }

    /// <summary>
    /// This type represents a collection of RejectionReason
    /// </summary>
    [CollectionDataContract]
    public class RejectionReasonCollection : BaseCollection<RejectionReason>
    {
    }
}
