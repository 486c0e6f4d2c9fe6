/*
 * Data-contract OCR result state: None (0), InProgress (1) and Complete (2), serialized by member
 * name.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum OcrResultStatus
    {
        [EnumMember]
        None,
        [EnumMember]
        InProgress,
        [EnumMember]
        Complete
    }
}
