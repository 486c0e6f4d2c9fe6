/*
 * Data-contract groupings for process comparison results, numbered 0 to 10 in declaration order
 * from Properties to Node.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum ProcessCompareResultGrouping
    {
        [EnumMember]
        Properties,
        [EnumMember]
        Variables,
        [EnumMember]
        States,
        [EnumMember]
        Milestones,
        [EnumMember]
        Roles,
        [EnumMember]
        Notes,
        [EnumMember]
        ProcessEvents,
        [EnumMember]
        DataModel,
        [EnumMember]
        BusinessData,
        [EnumMember]
        DocumentSet,
        [EnumMember]
        Node,
        /// <summary>
        /// Aliases BusinessData (8) instead of adding a value, so grouping by number puts both
        /// names in one group.
        /// </summary>
        [EnumMember]
        VariableBusinessData = BusinessData,
    }
}
