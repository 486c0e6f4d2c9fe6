/*
 * Source formats with fixed numbers, several of them aliases. Undetermined, UnKnown and Unknown
 * all equal None (-1), and Text equals Narration (1), so these compare equal and Enum.ToString may
 * return either name.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum AISourceFormatType
    {
        [EnumMember]
        None = -1,
        [EnumMember]
        Image = 0,
        [EnumMember]
        Narration = 1,
        [EnumMember]
        InlineImage = 2,
        [EnumMember]
        Undetermined = None,
        [EnumMember]
        UnKnown = None,
        [EnumMember]
        Document = 5,
        [EnumMember]
        Unknown = UnKnown,
        [EnumMember]
        DocumentId = 6,
        [EnumMember]
        Text = Narration,
        [EnumMember]
        DocumentVersionBinaryDataId = 8,
    }
}
