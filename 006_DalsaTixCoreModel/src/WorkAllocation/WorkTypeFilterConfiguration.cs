/*
 * Groups WorkTypeFilter conditions with the short operator that combines them.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.WorkAllocation
{
    [DataContract]
    public class WorkTypeFilterConfiguration
    {
        [DataMember]
        public WorkTypeFilterCollection Filter { get; set; }

        [DataMember]
        public short FilterOperator { get; set; }
    }
}
