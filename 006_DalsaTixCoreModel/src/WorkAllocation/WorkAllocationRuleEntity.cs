using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.WorkAllocation
{
    /// <summary>
    /// A work allocation rule as stored: its identity, category, rule data and last change.
    /// </summary>
    [DataContract]
    public class WorkAllocationRuleEntity
    {
        public WorkAllocationRuleEntity()
        {
            this.RuleData = new WorkAllocationRuleDataCollection();
        }

        [DataMember]
        public WorkAllocationRuleIdentity Identity { get; set; }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string CategoryID { get; set; }

        [DataMember]
        public WorkAllocationRuleDataCollection RuleData { get; set; }

        [DataMember]
        public string LastModifiedResourceId { get; set; }

        [DataMember]
        public string LastModifiedResourceName { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }
    }
}
