namespace Agility.Sdk.Model.Variables
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Variables.DataListFieldMappingCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "DataListFieldMappingCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DataListFieldMappingCollection : BaseCollection<Agility.Sdk.Model.Variables.DataListFieldMapping, DalsaTix.Core.Model.Variables.DataListFieldMapping>
    {
    }
}
