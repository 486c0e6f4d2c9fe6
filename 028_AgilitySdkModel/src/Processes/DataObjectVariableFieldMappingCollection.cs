namespace Agility.Sdk.Model.Processes
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.DataObjectVariableFieldMappingCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "DataObjectVariableFieldMappingCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DataObjectVariableFieldMappingCollection : BaseCollection<Agility.Sdk.Model.Processes.DataObjectVariableFieldMapping, DalsaTix.Core.Model.Processes.DataObjectVariableFieldMapping>
    {
    }
}
