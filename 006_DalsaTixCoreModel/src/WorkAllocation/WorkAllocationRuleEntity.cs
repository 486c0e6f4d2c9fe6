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
            this.Identity = new WorkAllocationRuleIdentity();
            this.RuleData = new WorkAllocationRuleDataCollection();
        }

        [DataMember]
        public WorkAllocationRuleIdentity Identity { get; set; }

        /// <summary>The rule's id, as its identity holds it; null while it has none (no rule found).</summary>
        public string Id { get => string.IsNullOrEmpty(this.Identity.Id) ? null : this.Identity.Id; set => this.Identity.Id = value; }

        /// <summary>The rule's name, as its identity holds it.</summary>
        public string Name { get => this.Identity.Name; set => this.Identity.Name = value; }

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
