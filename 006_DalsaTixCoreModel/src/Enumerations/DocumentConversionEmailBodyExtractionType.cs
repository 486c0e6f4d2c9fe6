/*
 * Serializable choices about message headers in email body extraction, sent by name;
 * ExcludeMessageHeader is 0, the default.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    [System.Runtime.Serialization.DataContract]
    public enum DocumentConversionEmailBodyExtractionType
    {
        [System.Runtime.Serialization.EnumMember]
        ExcludeMessageHeader,

        [System.Runtime.Serialization.EnumMember]
        IncludeMailMessageHeader,

        [System.Runtime.Serialization.EnumMember]
        IncludeNestedMailsMessageHeader
    }
}
