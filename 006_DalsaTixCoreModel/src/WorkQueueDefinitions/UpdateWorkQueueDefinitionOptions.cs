/*
 * Two flags sent with a work type update, both about a quick workflow solution.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.WorkQueueDefinitions
{
    [DataContract]
    public class UpdateWorkQueueDefinitionOptions
    {
        [DataMember]
        public bool IsQuickWorkflowSolutionPublish { get; set; }

        [DataMember]
        public bool RemoveQuickWorkflowSolutionAssociation { get; set; }
    }
}
