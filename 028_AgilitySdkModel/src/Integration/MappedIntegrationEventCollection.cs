namespace Agility.Sdk.Model.Integration
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a MappedIntegrationEventCollection object.
    /// </summary> 
    [CollectionDataContract(Name = "MappedIntegrationEventCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MappedIntegrationEventCollection : BaseCollection<MappedIntegrationEvent, DalsaTix.Core.Model.Integration.MappedIntegrationEvent>
    {
    }
}
