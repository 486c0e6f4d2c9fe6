using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.WorkQueueDefinitions
{
    [CollectionDataContract]
    public class WorkQueueDefinitionCollection : BaseCollection<WorkQueueDefinition>
    {
    }
}
