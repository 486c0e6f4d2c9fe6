/*
 * Kinds of general form, numbered implicitly from Folder 0 to Verification 4, so a member inserted
 * midway shifts every later value.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum GeneralFormType
    {
        [EnumMember]
        Folder,
        [EnumMember]
        Document,
        [EnumMember]
        CaptureForm,
        [EnumMember]
        Design,
        [EnumMember]
        Verification,
    }
}
