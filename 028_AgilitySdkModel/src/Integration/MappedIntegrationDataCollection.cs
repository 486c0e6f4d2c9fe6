namespace Agility.Sdk.Model.Integration
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The Mapped Integration Data Collection.
    /// </summary>
    [CollectionDataContract(Name = "MappedIntegrationDataCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MappedIntegrationDataCollection : BaseCollection<MappedIntegrationData, DalsaTix.Core.Model.Integration.MappedIntegrationData>
    {
    }
}
