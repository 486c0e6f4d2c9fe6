/*
 * Lightweight listing of a work allocation rule: its category, identity, description and who
 * changed it last and when.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.WorkAllocation
{
    [DataContract]
    public class WorkAllocationRuleSummary
    {
        public WorkAllocationRuleSummary()
        {
            // All three identities are created up front, so a new summary can take an id or name
            // on each without a null check.
            this.Category = new CategoryIdentity();
            this.Identity = new WorkAllocationRuleIdentity();
            this.LastModifiedResource = new ResourceIdentity();
        }

        [DataMember]
        public CategoryIdentity Category { get; set; }

        [DataMember]
        public WorkAllocationRuleIdentity Identity { get; set; }

        [DataMember]
        public ResourceIdentity LastModifiedResource { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
