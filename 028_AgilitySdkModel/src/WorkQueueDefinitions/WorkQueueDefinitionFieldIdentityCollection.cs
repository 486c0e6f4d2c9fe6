namespace Agility.Sdk.Model.WorkQueueDefinitions
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionFieldIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "WorkQueueDefinitionFieldIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkQueueDefinitionFieldIdentityCollection : BaseCollection<Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionFieldIdentity, DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionFieldIdentity>
    {
    }
}
