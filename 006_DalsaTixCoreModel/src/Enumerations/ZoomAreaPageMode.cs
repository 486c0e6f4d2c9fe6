/*
 * Page selection modes for a zoom area, serialized by name. Page is the zero default.
 */
#region Using

using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum ZoomAreaPageMode
    {
        [EnumMember]
        Page,
        [EnumMember]
        Last,
        [EnumMember]
        Current
    }
}
