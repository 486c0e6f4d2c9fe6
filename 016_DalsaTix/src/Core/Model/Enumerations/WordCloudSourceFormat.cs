/*
 * Forms a word cloud source can take, numbered implicitly from Document = 0 to
 * DocumentVersionBinaryDataId = 5. A default value therefore means Document, not Undetermined (2).
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum WordCloudSourceFormat
    {
        [EnumMember]
        Document,
        [EnumMember]
        Text,
        [EnumMember]
        Undetermined,
        [EnumMember]
        PlainText,
        [EnumMember]
        DocumentId,
        [EnumMember]
        DocumentVersionBinaryDataId,
    }
}
