namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.RuntimeTableCellCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "RuntimeTableCell3Collection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RuntimeTableCell3Collection : BaseCollection<Agility.Sdk.Model.Capture.RuntimeTableCell3, DalsaTix.Core.Model.Capture.RuntimeTableCell>
    {
    }
}
