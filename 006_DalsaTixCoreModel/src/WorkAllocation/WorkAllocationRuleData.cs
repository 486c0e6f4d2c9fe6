/*
 * One row of a work allocation rule, sent as a data contract: the process and activity it targets,
 * the work type with its filter, the work queue query, and short-valued priority, RAG and type
 * settings.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.WorkQueueDefinitions;

namespace DalsaTix.Core.Model.WorkAllocation
{
    [DataContract]
    public class WorkAllocationRuleData
    {
        [DataMember]
        public string ActivityName { get; set; }

        [DataMember]
        public short ActivityPriority { get; set; }

        [DataMember]
        public short ActivityRAG { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Carries the WorkTypeFilter conditions and the operator that joins them; nothing creates
        /// it here, so it stays null until assigned.
        /// </summary>
        [DataMember]
        public WorkTypeFilterConfiguration FilterDetails { get; set; }

        [DataMember]
        public short JobRAG { get; set; }

        [DataMember]
        public string ProcessName { get; set; }

        [DataMember]
        public short RulePriority { get; set; }

        [DataMember]
        public string State { get; set; }

        [DataMember]
        public short Type { get; set; }

        /// <summary>
        /// Only the work type's identity is carried, not its fields.
        /// </summary>
        [DataMember]
        public WorkQueueDefinitionIdentity WorkType { get; set; }

        [DataMember]
        public short PriorityType { get; set; }

        [DataMember]
        public short JobPriority { get; set; }

        /// <summary>
        /// Only the identity of the query is carried here.
        /// </summary>
        [DataMember]
        public QueryIdentity WorkQueueQueryIdentity { get; set; }

        [DataMember]
        public string ProcessId { get; set; }
    }
}
