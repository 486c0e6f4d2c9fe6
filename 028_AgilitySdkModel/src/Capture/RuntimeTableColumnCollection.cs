namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.RuntimeTableColumnCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "RuntimeTableColumnCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RuntimeTableColumnCollection : BaseCollection<Agility.Sdk.Model.Capture.RuntimeTableColumn, DalsaTix.Core.Model.Capture.RuntimeTableColumn>
    {
    }
}
