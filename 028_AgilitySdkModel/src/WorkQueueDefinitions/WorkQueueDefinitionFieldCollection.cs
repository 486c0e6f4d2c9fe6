namespace Agility.Sdk.Model.WorkQueueDefinitions
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionFieldCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "WorkQueueDefinitionFieldCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkQueueDefinitionFieldCollection : BaseCollection<Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionField, DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionField>
    {
    }
}
