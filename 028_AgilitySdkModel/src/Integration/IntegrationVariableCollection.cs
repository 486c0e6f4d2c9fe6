namespace Agility.Sdk.Model.Integration
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the collection of Integration Variable.
    /// </summary>
    [CollectionDataContract(Name = "IntegrationVariableCollection", Namespace = SchemaNames.SDKNamespace)]
    public class IntegrationVariableCollection : BaseCollection<IntegrationVariable, Server.Core.Model.Integration.IntegrationVariable>
    {
    }
}
