namespace Agility.Sdk.Model.Capture.Import
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.Import.ImportVariableMappingCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ImportVariableMappingCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ImportVariableMappingCollection : BaseCollection<Agility.Sdk.Model.Capture.Import.ImportVariableMapping, DalsaTix.Core.Model.Capture.Import.ImportVariableMapping>
    {
    }
}
