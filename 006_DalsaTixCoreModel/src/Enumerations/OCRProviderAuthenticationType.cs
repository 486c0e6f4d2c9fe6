/*
 * Data-contract enum of OCR provider authentication, APIKey (0) or OAuth (1), serialized by member
 * name.
 */
using System.Runtime.Serialization;

using DalsaTix.Common;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum OCRProviderAuthenticationType
    {
        [EnumMember]
        APIKey,
        [EnumMember]
        OAuth,
    }
}
