/*
 * Data-contract choice between Multiple (0) and Single (1) output items.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum OutputDataItem
    {
        [EnumMember]
        Multiple,
        [EnumMember]
        Single
    }
}
