namespace Agility.Sdk.Model.Integration
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a MappedIntegrationEventCollection object.
    /// </summary> 
    [CollectionDataContract(Name = "MappedIntegrationEventCollection", Namespace = SchemaNames.SDKNamespace)]
    public class MappedIntegrationEventCollection : BaseCollection<MappedIntegrationEvent, DalsaTix.Core.Model.Integration.MappedIntegrationEvent>
    {
    }
}
