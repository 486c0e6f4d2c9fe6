/*
 * Data-contract pool kinds numbered 0 to 4 in declaration order, from Primary to
 * ExpandedCollaborationDiagramPool, serialized by member name.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum PoolType
    {
        [EnumMember]
        Primary,
        [EnumMember]
        WhiteBox,
        [EnumMember]
        BlackBox,
        [EnumMember]
        CollapsedCollaborationDiagramPool,
        [EnumMember]
        ExpandedCollaborationDiagramPool
    }
}
