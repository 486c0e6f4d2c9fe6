/*
 * Serializable filter for requesting a work summary, combining a work queue definition, a date, a
 * resource and a flag that selects an individual summary.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.WorkQueueDefinitions;

namespace DalsaTix.Core.Model.Activities
{
    [DataContract]
    public class WorkSummaryFilter
    {
        public WorkSummaryFilter()
        {
        }

        [DataMember]
        public WorkQueueDefinitionIdentity WorkQueueDefinition { get; set; }

        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public bool GetIndividualSummary { get; set; }

        [DataMember]
        public ResourceIdentity ResourceIdentity { get; set; }
    }
}
