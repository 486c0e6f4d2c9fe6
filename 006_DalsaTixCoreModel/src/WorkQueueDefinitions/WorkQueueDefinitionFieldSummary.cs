/*
 * Pairs a field's identity with its VariableType, so that a field's name and value type serialize
 * together as one data-contract entry.
 */
namespace DalsaTix.Core.Model.WorkQueueDefinitions
{
    using DalsaTix.Core.Model.Enumerations;
    using System.Runtime.Serialization;

    [DataContract]
    public class WorkQueueDefinitionFieldSummary
    {
        [DataMember]
        public WorkQueueDefinitionFieldIdentity Identity { get; set; }
        [DataMember]
        public VariableType FieldType { get; set; }
    }
}
