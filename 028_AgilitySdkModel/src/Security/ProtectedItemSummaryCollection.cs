namespace Agility.Sdk.Model.Security
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Security.ProtectedItemSummaryCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ProtectedItemSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProtectedItemSummaryCollection : BaseCollection<Agility.Sdk.Model.Security.ProtectedItemSummary, DalsaTix.Core.Model.Security.ProtectedItemSummary>
    {
    }
}
