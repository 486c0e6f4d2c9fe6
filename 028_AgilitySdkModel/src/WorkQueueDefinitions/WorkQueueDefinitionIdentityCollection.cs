namespace Agility.Sdk.Model.WorkQueueDefinitions
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "WorkQueueDefinitionIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkQueueDefinitionIdentityCollection : BaseCollection<Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity, DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity>
    {
    }
}
