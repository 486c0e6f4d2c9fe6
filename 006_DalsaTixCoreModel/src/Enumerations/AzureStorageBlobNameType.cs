namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Determines the type of value used for the Azure stream blob name.
    /// </summary>
    [DataContract]
    public enum AzureStorageBlobNameType
    {
        /// <summary>
        /// Stored as its number, so the blob name type DocumentID is 0; keep this order.
        /// </summary>
        [EnumMember]
        DocumentID, // 0

        [EnumMember]
        FileName, // 1
    }
}
