namespace Agility.Sdk.Model.Integration
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the collection of Integration Variable.
    /// </summary>
    [CollectionDataContract(Name = "IntegrationVariableCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class IntegrationVariableCollection : BaseCollection<IntegrationVariable, DalsaTix.Core.Model.Integration.IntegrationVariable>
    {
    }
}
