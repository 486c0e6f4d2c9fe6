namespace Agility.Sdk.Model.Security
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Security.ProtectedItemCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ProtectedItemCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProtectedItemCollection : BaseCollection<Agility.Sdk.Model.Security.ProtectedItem, DalsaTix.Core.Model.Security.ProtectedItem>
    {
    }
}
