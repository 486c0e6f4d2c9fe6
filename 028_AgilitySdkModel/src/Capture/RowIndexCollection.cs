namespace Agility.Sdk.Model.Capture
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Provides the strongly typed collection of RowIndex objects.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "RowIndexCollection")]
    public class RowIndexCollection : BaseCollection<
        RowIndex,
        DalsaTix.Core.Model.Capture.RowIndex>
    {
    }
}
