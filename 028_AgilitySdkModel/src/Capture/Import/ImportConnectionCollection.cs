namespace Agility.Sdk.Model.Capture.Import
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.Import.ImportConnectionCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ImportConnectionCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ImportConnectionCollection : BaseCollection<Agility.Sdk.Model.Capture.Import.ImportConnection, DalsaTix.Core.Model.Capture.Import.ImportConnection>
    {
    }
}
