namespace Agility.Sdk.Model.Capture.Import
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.Import.ImportSourceCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ImportSourceCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ImportSourceCollection : BaseCollection<Agility.Sdk.Model.Capture.Import.ImportSource, DalsaTix.Core.Model.Capture.Import.ImportSource>
    {
    }
}
