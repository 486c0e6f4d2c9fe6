namespace Agility.Sdk.Model.Integration
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The Mapped Integration Data Collection.
    /// </summary>
    [CollectionDataContract(Name = "MappedIntegrationDataCollection", Namespace = SchemaNames.SDKNamespace)]
    public class MappedIntegrationDataCollection : BaseCollection<MappedIntegrationData, Server.Core.Model.Integration.MappedIntegrationData>
    {
    }
}
