using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Specifies the built-in mapping type for successful completion of a document service operation.
    /// </summary>
    [DataContract]
    public enum DocumentMappingType
    {
        /// <summary>
        /// The instance identifier for the document that is mapped to the activity data.
        /// </summary>
        [EnumMember]
        InstanceId,
        /// <summary>
        /// Base64 encoded binary data that is mapped to the activity data.
        /// </summary>
        [EnumMember]
        DataAsBase64,
        /// <summary>
        /// Binary data that is mapped to the activity data.
        /// </summary>
        [EnumMember]
        DataAsBinary,
        [EnumMember]
        Document,
        [EnumMember]
        ExportDocument,
        [EnumMember]
        InputDocument,
        [EnumMember]
        ByteArray,
        [EnumMember]
        Stream,
        [EnumMember]
        Attachment,
        [EnumMember]
        AttachmentAndText,
    }
}
