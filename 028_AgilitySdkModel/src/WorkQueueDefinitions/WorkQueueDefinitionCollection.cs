namespace Agility.Sdk.Model.WorkQueueDefinitions
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "WorkQueueDefinitionCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkQueueDefinitionCollection : BaseCollection<Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinition, DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinition>
    {
    }
}
