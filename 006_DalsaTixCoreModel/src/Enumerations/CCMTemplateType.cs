/*
 * Lists template kinds numbered 0 to 2; Document and DocumentPack are aliases sharing 0 and 1.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum CCMTemplateType
    {
        [EnumMember]
        DocumentTemplate,

        [EnumMember]
        DocumentPackTemplate,

        [EnumMember]
        Letterbook,
        [EnumMember]
        Document = DocumentTemplate,
        [EnumMember]
        DocumentPack = DocumentPackTemplate,
    }
}
