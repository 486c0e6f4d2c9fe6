/*
 * Data-contract detail levels for mapping process data to a document: Basic 0, Advanced 1 and All
 * 2.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum ProcessDataToDocument
    {
        [EnumMember]
        Basic,
        [EnumMember]
        Advanced,
        [EnumMember]
        All
    }
}
